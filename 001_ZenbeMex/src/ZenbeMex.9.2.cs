/*
 * Walks a freshly loaded document, and then its glossary, with one visitor that repairs list
 * definitions, styles, shapes, tables, paragraphs and content controls, and reports each repair
 * through the load options' warning callback. The visitor keeps state across the walk: story enter
 * and exit tracking, a stack of tables whose fitting is deferred until the outermost table ends,
 * and a comment-range validator and bookmark registry that are rebuilt for each document base and
 * finalized at its end. A package loader builds one static graph of reader objects that every load
 * shares, and passes a theme-aware context to a chart-title reader. The remaining types are small
 * and independent of each other. They push a random count onto an evaluation stack, serialize a
 * point to a one-byte-prefixed layout, collect segment end points into a path figure, scale
 * percentage widths against a container, wrap a byte array with value equality, and hold a
 * rectangle read from a record.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Loading;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Settings;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

internal sealed class DocumentLoadVisitor : DocumentVisitor
{
    /// <summary>
    /// Rebuilt in InitializeDocumentBase for each document base, so the main document's comment and
    /// editable ranges are validated apart from the glossary's.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CommentRangeValidator commentRangeValidator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BookmarkRegistry bookmarkRegistry;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LoadOptions loadOptions;
    /// <summary>
    /// Non-null only during the main document's traversal, and never for PDF loads, so the glossary
    /// walk raises no progress events.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ParagraphCountLoader loadingNotifier;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<FieldChar> fieldChars = new Stack<FieldChar>();
    /// <summary>
    /// Holds tables whose fitting waits until their outermost table has ended; shared across
    /// VisitTableEnd calls.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<ZenbeMex.Tables.Table> nestedTables = new Stack<ZenbeMex.Tables.Table>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IdTracker idTracker = new IdTracker();
    /// <summary>
    /// Replaced with a fresh tracker at each document start when dirty-field updating is on; it
    /// only receives body, header/footer and paragraph events under that same flag.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ParagraphTracker paragraphTracker = new ParagraphTracker();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TimeZoneContext timeZoneContext = new TimeZoneContext();
    /// <summary>
    /// Each EnterStory call here has a matching ExitStory in the corresponding End visit, for
    /// bodies, headers/footers, shapes, comments and footnotes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StoryStateTracker storyTracker = new StoryStateTracker();

    public DocumentLoadVisitor()
    {
    }

    /// <summary>
    /// The order of steps matters. Options must be stored before ApplyLanguagePreferences reads
    /// them, and language defaults are set before traversal so that style and font fixes see them.
    /// The notifier is cleared before the glossary walk. Duplicate list styles, font infos, the
    /// system LCID and the theme are handled only after both walks.
    /// </summary>
    internal void ProcessLoadedDocument(Document document, LoadOptions loadOptions, LoadFormat loadFormat)
    {
        this.loadOptions = loadOptions;
        ApplyLanguagePreferences(document);
        // Progress reporting is skipped when either the requested format or the detected format is
        // PDF.
        loadingNotifier = loadOptions.LoadFormat != LoadFormat.Pdf && loadFormat != LoadFormat.Pdf ? new ParagraphCountLoader(document, loadOptions) : null;
        document.Accept(this);
        loadingNotifier = null;
        if (document.GlossaryDocument != null)
            document.GlossaryDocument.Accept(this);
        // Only the main document's styles and lists go through this step; the glossary's are not.
        FixDuplicateListStyles(document.Styles, document.Lists);
        document.FontInfos.updateFontInfos(document.getFontContext());
        if (loadOptions.UseSystemLcid)
            document.FirstSection.getSectionData().applySystemLcid();
        // A clone of the default theme is attached only when the document has none and its default
        // font properties refer to theme fonts.
        if (document.getTheme() == null && document.Styles.getDefaultFontProperties().usesThemeFonts())
            document.setTheme(Theme.getDefaultTheme().deepClone());
    }

    public override VisitorAction VisitDocumentStart(Document d)
    {
        // The fresh tracker starts at the document node so that its later body and paragraph
        // events belong to this document.
        if (loadOptions.getInternalUpdateDirtyFields())
        {
            paragraphTracker = new ParagraphTracker();
            paragraphTracker.VisitDocumentStart(d);
        }
        InitializeDocumentBase((DocumentBase)d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitGlossaryDocumentStart(GlossaryDocument d)
    {
        InitializeDocumentBase((DocumentBase)d);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Validation and bookmark completion run after every node of the document base has been
    /// visited, because ranges and bookmarks can open and close anywhere in it.
    /// </summary>
    public override VisitorAction VisitDocumentEnd(Document d)
    {
        commentRangeValidator.ValidateAll();
        bookmarkRegistry.complete();
        // The post-load hook is invoked by name through the runtime bridge, with this visitor and
        // the document as its two arguments, unless the options ask to ignore note number
        // properties.
        if (!loadOptions.getInternalIgnoreNoteNumberProperties())
            RunPostLoadHook(d);
        if (loadingNotifier != null)
            loadingNotifier.RaiseProgress(true);
        return VisitorAction.Continue;
    }

    private void RunPostLoadHook(Document d)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = d;
        RuntimeBridge.getInstance().invoke(RuntimeBridge.getContextKey(), "onS6SK7\\Yp", args);
    }

    /// <summary>
    /// The glossary end does the same validation as the document end but runs no hook and raises no
    /// progress.
    /// </summary>
    public override VisitorAction VisitGlossaryDocumentEnd(GlossaryDocument d)
    {
        commentRangeValidator.ValidateAll();
        bookmarkRegistry.complete();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBodyStart(Body d)
    {
        storyTracker.EnterStory(d.StoryType);
        if (!loadOptions.getInternalUpdateDirtyFields())
            return VisitorAction.Continue;
        return paragraphTracker.VisitBodyStart(d);
    }

    public override VisitorAction VisitBodyEnd(Body d)
    {
        storyTracker.ExitStory(d.StoryType);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitHeaderFooterStart(HeaderFooter d)
    {
        storyTracker.EnterStory(d.StoryType);
        if (!loadOptions.getInternalUpdateDirtyFields())
            return VisitorAction.Continue;
        return paragraphTracker.VisitHeaderFooterStart(d);
    }

    public override VisitorAction VisitHeaderFooterEnd(HeaderFooter d)
    {
        storyTracker.ExitStory(d.StoryType);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Both ends of a bookmark are added so the registry has every start and end of this document
    /// base when complete() runs.
    /// </summary>
    public override VisitorAction VisitBookmarkStart(BookmarkStart d)
    {
        bookmarkRegistry.addNode(d, StoryType.MainText);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBookmarkEnd(BookmarkEnd d)
    {
        bookmarkRegistry.addNode(d, StoryType.MainText);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// List definitions are repaired before styles are prepared. The validator and the registry are
    /// then created fresh, so state from one document base never carries into the next.
    /// </summary>
    private void InitializeDocumentBase(DocumentBase d)
    {
        FixListDefinitions(d.Lists);
        PrepareStyles(d.Styles);
        ResetCollapsedItems(d.getItemNodes());
        commentRangeValidator = new CommentRangeValidator(d, null, GetWarningCallback());
        bookmarkRegistry = new BookmarkRegistry(GetWarningCallback(), false);
    }

    /// <summary>
    /// The definition count is read once; the loop only adds lists, not definitions, so the count
    /// stays valid. A definition whose linked style points to a list id with no list gets a new
    /// list for that id, and its levels are initialized again against it.
    /// </summary>
    private static void FixListDefinitions(ListCollection lists)
    {
        for (int count = lists.getDefinitionCount(), index = 0; index < count; ++index)
        {
            ListDefinition3 definition = lists.getDefinition(index);
            if (!definition.isInitialized())
                definition.getListLevels().initialize(definition.getListDefId(), lists.Document);
            if (definition.getLinkedStyle() != null && lists.GetListByListId(definition.getLinkedStyle().getParagraphFormat().GetListId()) == null)
            {
                List element = new List(definition, definition.getLinkedStyle().getParagraphFormat().GetListId());
                lists.addList(element);
                definition.getListLevels().initialize(definition.getListDefId(), lists.Document);
            }
        }
    }

    /// <summary>
    /// Style identifiers are refreshed before any style is validated, so validation sees up-to-date
    /// identifiers.
    /// </summary>
    private void PrepareStyles(StyleCollection styles)
    {
        styles.refreshStyleIdentifiers();
        foreach (Style style in styles)
            style.validate(GetWarningCallback());
    }

    public override VisitorAction VisitSectionStart(Section d)
    {
        d.getSectionData().validate(GetWarningCallback());
        return VisitorAction.Continue;
    }

    /// <summary>
    /// DrawingML shapes and group shapes only get bookmark-registry and math handling. The OLE,
    /// image source, image size and optional math-conversion steps apply to the other markup
    /// language only. The OLE fix runs first because it can turn the shape into an image, which the
    /// size fix then treats as having an image.
    /// </summary>
    public override VisitorAction VisitShapeStart(Shape d)
    {
        storyTracker.EnterStory(d.StoryType);
        d.prepareShape();
        if (d.MarkupLanguage == ShapeMarkupLanguage.Dml)
            return VisitDmlShape(d);
        FixEmbeddedOleImage(d);
        ResolveImageSource(d);
        FixImageSize(d);
        if (loadOptions != null && loadOptions.ConvertShapeToOfficeMath)
            MathParagraphNormalizer.ImportShapeMath(d, GetWarningCallback());
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitShapeEnd(Shape d)
    {
        storyTracker.ExitStory(d.StoryType);
        // Pairs with the enterShape call made in VisitDmlShape for the same DrawingML shape.
        if (d.MarkupLanguage == ShapeMarkupLanguage.Dml)
            bookmarkRegistry.exitShape(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitGroupShapeStart(GroupShape d)
    {
        d.prepareShape();
        if (d.MarkupLanguage == ShapeMarkupLanguage.Dml)
            return VisitDmlShape(d);
        return VisitorAction.Continue;
    }

    private VisitorAction VisitDmlShape(ShapeBase d)
    {
        bookmarkRegistry.enterShape(d);
        VisitShapeMath(d);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// The shape's math, if any, is walked by this same visitor, so its paragraphs get the same
    /// fixes. It is then restored through restoreMathIfRemoved, in case the walk removed it.
    /// </summary>
    private void VisitShapeMath(ShapeBase d)
    {
        if (d.getMath() == null)
            return;
        d.getMath().Accept(this);
        d.restoreMathIfRemoved();
    }

    /// <summary>
    /// Only indirect shapes are touched. A source string is filled in from the embedded image data
    /// stored under attribute 4112, and only when attribute 4113 holds no valid string and the data
    /// yields an image with a valid source.
    /// </summary>
    private static void ResolveImageSource(Shape d)
    {
        if (!d.isIndirect())
            return;
        DrawingDefaults attributes = d.getShapeAttributes();
        string source = (string)attributes[4113];
        FieldSeparatorOptions link = attributes[4112] as FieldSeparatorOptions;
        if (StringHelper.IsValid(source) || link == null)
            return;
        EmbeddedImage image = EmbeddedImage.fromData(link.getData());
        if (image == null || !StringHelper.IsValid(image.getSource()))
            return;
        d.putInternal(4113, (object)image.getSource());
    }

    /// <summary>
    /// Work is needed only when the shape has an extracted image and its OLE entry is missing or
    /// encrypted. A missing or corrupted entry is dropped with a warning and the shape becomes a
    /// plain image. A valid entry is kept, and any other entry kind throws
    /// InvalidOperationException.
    /// </summary>
    private void FixEmbeddedOleImage(Shape d)
    {
        if (!d.hasExtractedImage())
            return;
        if (d.OleFormat.getOleEntry() != null && !d.OleFormat.getOleEntry().IsEncrypted)
            return;
        switch (d.getEntryKind())
        {
            case EntryKind3.Missing:
            case EntryKind3.Corrupted:
                WarnUnexpected(StringTable2.Lookup(-2076692381));
                d.OleFormat.setOleEntry((IDocumentWriter2)null);
                d.setShapeType(ShapeType.Image);
                return;
            case EntryKind3.Valid:
                return;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076692319));
        }
    }

    /// <summary>
    /// When both dimensions are zero, a warning is raised, and shapes that wrap get MIN_SIZE.
    /// Separately, a missing 4131 attribute sets the width to 50.25 and a missing 4132 attribute
    /// sets the height to 50.25. These checks run after the MIN_SIZE step and override it.
    /// </summary>
    private void FixImageSize(Shape d)
    {
        if (!d.HasImage)
            return;
        if (MathUtil.isZero(d.Width) && MathUtil.isZero(d.Height))
        {
            WarnUnexpected(StringTable2.Lookup(-2076692281));
            if (d.WrapType != WrapType.None)
            {
                d.setWidthInternal(ShapeBase.MIN_SIZE);
                d.setHeightInternal(ShapeBase.MIN_SIZE);
            }
        }
        if (!d.getShapeAttributes().ContainsKey(4131))
            d.setWidthInternal(50.25);
        if (d.getShapeAttributes().ContainsKey(4132))
            return;
        d.setHeightInternal(50.25);
    }

    /// <summary>
    /// Under CanFixTables, every cell ends up with normalized cell properties; a new CellProperties
    /// is created first when the cell has none.
    /// </summary>
    public override VisitorAction VisitCellStart(Cell d)
    {
        if (CanFixTables())
        {
            if (d.getCellProperties() == null)
                d.setCellProperties(new CellProperties());
            d.getCellProperties().normalize();
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphStart(Paragraph d)
    {
        ParagraphFormatData2 paragraphFormat = d.getParagraphFormat();
        // When the list template is inconsistent, key 1125 is removed from the paragraph's own
        // format, after the warning is raised.
        if (HasInconsistentListFormat(d))
        {
            WarnUnexpected(StringTable2.Lookup(-2076691689));
            paragraphFormat.Remove(1125);
        }
        // The style is looked up by the index that GetDepth returns. Passing false to
        // getStyleByIndex can yield null, in which case no style fixes apply.
        Style styleFromPool = d.Document.Styles.getStyleByIndex(paragraphFormat.GetDepth(), false);
        if (styleFromPool != null)
            ApplyStyleFixes(styleFromPool, d);
        if (loadOptions.getInternalUpdateDirtyFields())
            paragraphTracker.VisitParagraphStart(d);
        // A list level number above 9 is reset to 0 and key 1110 is set to 12. For MswVersion
        // Word2013 or older, a tab run is also put before the first child. For example, level 12
        // with Word2013 gives level 0 plus a leading tab.
        if (d.getParagraphFormat().GetListLevelNumber() > 9)
        {
            d.getParagraphFormat().SetValue(1120, (object)0);
            d.getParagraphFormat().SetValue(1110, (object)12);
            if (loadOptions.MswVersion <= MsWordVersion.Word2013)
                d.InsertBefore(new Run(d.Document, ControlChar.Tab), d.FirstChild);
        }
        if (loadingNotifier != null)
            loadingNotifier.RaiseProgress(false);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// A character style causes key 1000 to be removed from the paragraph format. Any other style
    /// type is acted on only when it is a heading.
    /// </summary>
    private static void ApplyStyleFixes(Style style, Paragraph paragraph)
    {
        if (style.Type == StyleType.Character)
        {
            paragraph.getParagraphFormat().Remove(1000);
        }
        else
        {
            if (!style.IsHeading)
                return;
            FixHeadingOutlineLevel(paragraph, style);
        }
    }

    /// <summary>
    /// Acts only when the paragraph sets key 1280 itself. Inside a table cell the value is
    /// overwritten with the heading style's outline level; outside a cell it is removed from the
    /// paragraph.
    /// </summary>
    private static void FixHeadingOutlineLevel(Paragraph paragraph, Style style)
    {
        ParagraphFormatData2 paragraphFormat = paragraph.getParagraphFormat();
        if (!paragraphFormat.ContainsKey(1280))
            return;
        if (paragraph.IsInCell)
            paragraphFormat.SetOutlineLevel(style.getParagraphFormat().GetOutlineLevel());
        else
            paragraphFormat.Remove(1280);
    }

    /// <summary>
    /// Three cases count as inconsistent: neither list id nor level is set; only a level is set and
    /// the paragraph is a list item; only a list id is set and the paragraph is not a list item. A
    /// paragraph with both set, or with no template, is consistent.
    /// </summary>
    private static bool HasInconsistentListFormat(Paragraph d)
    {
        FontBuilder listTemplate = d.getParagraphFormat().GetListTemplate();
        if (listTemplate != null)
        {
            if (!listTemplate.hasListId() && !listTemplate.hasLevel())
                return true;
            if (!listTemplate.hasListId() && listTemplate.hasLevel() && d.IsListItem)
                return true;
            if (listTemplate.hasListId() && !listTemplate.hasLevel() && !d.IsListItem)
                return true;
        }
        return false;
    }

    public override VisitorAction VisitSmartTagStart(SmartTag smartTag)
    {
        MergeNestedSmartTag(smartTag);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag sdt)
    {
        sdt.setDirty(false);
        sdt.refreshContent();
        FixListSelection(sdt);
        // A mapping to the time-zone context is removed only when form field data is included and
        // the tag has no primary part.
        if (loadOptions.getIncludeFormFieldData() && sdt.XmlMapping.isMappedTo(timeZoneContext) && ((IHeaderFooterPair)sdt).getPrimary() == null)
            sdt.XmlMapping.removeMapping(timeZoneContext);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Applies only to drop-down lists and combo boxes that have no selected value. The first item
    /// whose display text equals the tag's display text becomes selected. If none matches,
    /// including when the list is empty, a minor formatting-loss warning is raised.
    /// </summary>
    private void FixListSelection(StructuredDocumentTag sdt)
    {
        if (sdt.SdtType != SdtType.DropDownList && sdt.SdtType != SdtType.ComboBox || sdt.ListItems.SelectedValue != null)
            return;
        string displayText = sdt.getDisplayText();
        for (int index = 0; index < sdt.ListItems.Count; ++index)
        {
            if (sdt.ListItems[index].DisplayText == displayText)
            {
                sdt.ListItems.SelectedValue = sdt.ListItems[index];
                return;
            }
        }
        Warn(WarningType.MinorFormattingLoss, WarningSource.WordML, StringTable2.Lookup(-2076691679));
    }

    /// <summary>
    /// Only the direct first child is checked, and it is absorbed only when its element name equals
    /// one of three looked-up names; deeper nesting is left alone.
    /// </summary>
    private static void MergeNestedSmartTag(SmartTag smartTag)
    {
        if (smartTag.FirstChild is SmartTag)
        {
            SmartTag firstChild = (SmartTag)smartTag.FirstChild;
            if (firstChild.Element == StringTable2.Lookup(-2076432875) || firstChild.Element == StringTable2.Lookup(-2076691595) || firstChild.Element == StringTable2.Lookup(-2076691612))
                smartTag.absorbChild(firstChild);
        }
    }

    public override VisitorAction VisitCommentStart(Comment d)
    {
        storyTracker.EnterStory(d.StoryType);
        // The validator's result is returned as the visitor action, so it decides whether the
        // comment's children are visited.
        return commentRangeValidator.ProcessComment(d);
    }

    public override VisitorAction VisitCommentEnd(Comment d)
    {
        storyTracker.ExitStory(d.StoryType);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFootnoteStart(Footnote d)
    {
        storyTracker.EnterStory(d.StoryType);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFootnoteEnd(Footnote d)
    {
        storyTracker.ExitStory(d.StoryType);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
    {
        return commentRangeValidator.ProcessCommentRangeStart(commentRangeStart);
    }

    public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd)
    {
        return commentRangeValidator.ProcessCommentRangeEnd(commentRangeEnd);
    }

    public override VisitorAction VisitEditableRangeStart(EditableRangeStart editableRangeStart)
    {
        return commentRangeValidator.ProcessEditableRangeStart(editableRangeStart);
    }

    public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd editableRangeEnd)
    {
        return commentRangeValidator.ProcessEditableRangeEnd(editableRangeEnd);
    }

    /// <summary>
    /// Table end events arrive after the table's contents, so nested tables always end before their
    /// parents. Fixes run only for tables in a main Document, not a glossary. When fixes are off,
    /// trackedTable stays the table itself and its rows are accepted. When fixes are on and the
    /// tracker returns null, the rows are left unaccepted.
    /// </summary>
    public override VisitorAction VisitTableEnd(ZenbeMex.Tables.Table table)
    {
        ZenbeMex.Tables.Table trackedTable = table;
        if (CanFixTables() && table.Document is Document)
        {
            TableFormatter.FixTable(table);
            trackedTable = idTracker.getTrackedTable(table);
            if (trackedTable != null)
            {
                // Row indents are normalized only when the tracker returns the very same table
                // instance.
                if (table == trackedTable)
                    NormalizeRowIndents(trackedTable);
                ProcessNestedTables(trackedTable, GetNestedTables(), true);
            }
        }
        if (trackedTable != null)
        {
            foreach (Row row in table.Rows)
                row.setAccepted();
        }
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Runs only when every row has properties with the same top cell margin, cell width and
    /// preferred table width as the first row, and no row has revisions or is floating. Keys 5104
    /// and 4251 are then removed from each row, and the table-level lists are trimmed by that
    /// margin.
    /// </summary>
    private static void NormalizeRowIndents(ZenbeMex.Tables.Table table)
    {
        if (table == null || table.FirstRow == null)
            return;
        TableProperties rowFormat = table.FirstRow.getRowProperties();
        if (rowFormat == null)
            return;
        int leftIndent = rowFormat.GetTopCellMargin();
        PreferredWidth cellWidth = rowFormat.GetCellWidth();
        PreferredWidth tableWidth = rowFormat.GetPreferredTableWidth();
        // A first row with zero margin and zero raw widths needs no normalization.
        if (leftIndent == 0 && cellWidth.getRawValue() == 0 && tableWidth.getRawValue() == 0)
            return;
        bool allRowsMatch = true;
        bool hasSpecialRow = false;
        foreach (Row row in table.Rows)
        {
            TableProperties currentFormat = row.getRowProperties();
            if (currentFormat == null)
            {
                allRowsMatch = false;
                break;
            }
            // Overwritten on each row, but the loop breaks as soon as it becomes true, so a true
            // value always reaches the check below.
            hasSpecialRow = currentFormat.hasRevisions() || currentFormat.isFloating();
            if (hasSpecialRow)
                break;
            allRowsMatch = leftIndent == currentFormat.GetTopCellMargin() && cellWidth.Equals(currentFormat.GetCellWidth()) && tableWidth.Equals(currentFormat.GetPreferredTableWidth());
            if (!allRowsMatch)
                break;
        }
        if (hasSpecialRow || !allRowsMatch)
            return;
        foreach (Row row in table.Rows)
        {
            TableProperties currentFormat = row.getRowProperties();
            currentFormat.Remove(5104);
            currentFormat.Remove(4251);
        }
        TrimGridBefore(table.getTableProperties(), leftIndent);
    }

    /// <summary>
    /// Trims list 5103 and, when key 5107 holds a wrapper, the wrapper's inner list, both by the
    /// same count.
    /// </summary>
    private static void TrimGridBefore(TableProperties rowFormat, int leftIndent)
    {
        RemoveLeadingItems((IntList)rowFormat[5103], leftIndent);
        ValueWrapper wrapper = (ValueWrapper)rowFormat[5107];
        if (wrapper == null)
            return;
        RemoveLeadingItems(wrapper.inner, leftIndent);
    }

    /// <summary>
    /// Removes at most leftIndent leading items. For example, a count of 2 turns [a,b,c,d] into
    /// [c,d], and a count of 5 on three items empties the list. A null list or a count of zero or
    /// less changes nothing.
    /// </summary>
    private static void RemoveLeadingItems(IntList items, int leftIndent)
    {
        if (items == null)
            return;
        int length = Math.Min(items.getCount(), leftIndent);
        if (length <= 0)
            return;
        items.removeRange(0, length);
    }

    public override VisitorAction VisitRowStart(Row d)
    {
        d.setStartOfRowMarkNoAcceptOrReject();
        TableLayoutFixer2.ClearNegativeIndents(d);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldStart(FieldStart fieldStart)
    {
        fieldChars.Push((FieldChar)fieldStart);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator separator)
    {
        fieldChars.Push((FieldChar)separator);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// A nested table is only pushed, and its fitting waits. When a top-level table arrives, the
    /// whole stack is drained. For example, if inner table A ends and is pushed, then outer table
    /// B, fitting runs on B first and then A.
    /// </summary>
    internal static void ProcessNestedTables(ZenbeMex.Tables.Table table, Stack<ZenbeMex.Tables.Table> stack, bool updateSprmTableWithoutParagraphMark)
    {
        stack.Push(table);
        if (table.isNested())
            return;
        while (stack.Count != 0)
            TableLayoutFixer.ApplyFitting(stack.Pop(), updateSprmTableWithoutParagraphMark);
    }

    /// <summary>
    /// Language ids are written to the default font properties only where absent, so values from
    /// the document win. For a CJK default editing language, far-east layout is enabled as well. If
    /// the resolved default font is not available, key 235 is set to the East Asia minor font.
    /// </summary>
    private void ApplyLanguagePreferences(Document document)
    {
        if (LanguagePreferences.isIgnored())
            return;
        if (loadOptions == null)
            return;
        LanguagePreferences languagePreferences = loadOptions.LanguagePreferences;
        FontProperties defaults = document.Styles.getDefaultFontProperties();
        defaults.SetIfAbsent(380, (object)languagePreferences.getLatinLanguageId());
        defaults.SetIfAbsent(390, (object)languagePreferences.getFarEastLanguageId());
        defaults.SetIfAbsent(340, (object)languagePreferences.getBidiLanguageId());
        LanguageId editingLanguage = (LanguageId)languagePreferences.getEditingLanguageId();
        document.getFontContext().editingLanguage = editingLanguage;
        if (LanguageTests.IsCjkLanguage((int)languagePreferences.DefaultEditingLanguage))
        {
            document.getFontContext().layoutOptions.UseFELayout = true;
            Theme theme = document.getTheme();
            if (theme != null && theme.getFontSchemeInternal() != null)
                theme.getFontSchemeInternal().editingLanguage = editingLanguage;
            string fontName = defaults.getFontInfo().resolve(theme);
            if (!FontUtilities.IsFontAvailable((IFontFactory)document.getFontProvider(), fontName))
                defaults.SetValue(235, (object)FontInfo4.resolve(FontSlot2.EastAsiaMinor));
            defaults.setEditingLanguage((int)editingLanguage);
        }
    }

    /// <summary>
    /// An item whose start equals its end has its end set to 0.
    /// </summary>
    private static void ResetCollapsedItems(ItemNodeCollection items)
    {
        for (int index = 0; index < items.getCount(); ++index)
        {
            ItemNode2 item = items.getItem(index);
            if (item.getStart() == item.getEnd())
                item.setEnd(0);
        }
    }

    /// <summary>
    /// Non-built-in styles that point to an existing list whose definition is tied to a different
    /// style index are grouped by list id and level. The level comes from key 1110, otherwise from
    /// the level that names the style, otherwise 0. For non-bullet levels, styles are scanned in
    /// index order: the first style is kept, and each later one loses keys 1120 and 1110, gets the
    /// level's paragraph format copied in, and causes a warning.
    /// </summary>
    private void FixDuplicateListStyles(StyleCollection styles, ListCollection lists)
    {
        Dictionary<int, Dictionary<int, List<Style>>> stylesByListLevel = new Dictionary<int, Dictionary<int, List<Style>>>();
        for (int styleIndex = 0; styleIndex < styles.getStyleCount(); ++styleIndex)
        {
            Style style = styles.getStyleByIndex(styleIndex, false);
            if (style != null && !style.BuiltIn && style.getParagraphFormat().GetListId() != 0)
            {
                int listId = style.getParagraphFormat().GetListId();
                if (lists.GetListByListId(listId) is List list && list.getDefinition().getStyleIndex() != styleIndex)
                {
                    int levelIndex = 0;
                    if (style.getParagraphFormat().HasKey(1110))
                    {
                        levelIndex = (int)style.getParagraphFormat()[1110];
                    }
                    else
                    {
                        foreach (ListLevel listLevel in list.getDefinition().getListLevels())
                        {
                            if (listLevel.getStyleName() == style.getInternalName())
                            {
                                levelIndex = listLevel.getLevelIndex();
                                break;
                            }
                        }
                    }
                    if (!stylesByListLevel.ContainsKey(listId))
                        stylesByListLevel[listId] = new Dictionary<int, List<Style>>();
                    if (!stylesByListLevel[listId].ContainsKey(levelIndex))
                        stylesByListLevel[listId][levelIndex] = new List<Style>();
                    stylesByListLevel[listId][levelIndex].Add(style);
                }
            }
        }
        foreach (List list in lists)
        {
            foreach (ListLevel listLevel in list.getDefinition().getListLevels())
            {
                if (listLevel.NumberStyle != ZenbeMex.NumberStyle.Bullet && stylesByListLevel.ContainsKey(list.ListId) && stylesByListLevel[list.ListId].ContainsKey(listLevel.getLevelIndex()))
                {
                    List<Style> styleList = stylesByListLevel[list.ListId][listLevel.getLevelIndex()];
                    if (styleList != null && styleList.Count > 1)
                    {
                        for (int index = 1; index < styleList.Count; ++index)
                        {
                            Style duplicateStyle = styleList[index];
                            duplicateStyle.getParagraphFormat().Remove(1120);
                            duplicateStyle.getParagraphFormat().Remove(1110);
                            listLevel.getParagraphFormat().CopyEntriesTo(duplicateStyle.getParagraphFormat());
                            Warn(WarningType.UnexpectedContent, WarningSource.Validator, string.Format(StringTable2.Lookup(-2076691531), (object)duplicateStyle.Name));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when no callback is set, so warnings are optional.
    /// </summary>
    private void Warn(WarningType warningType, WarningSource source, string description)
    {
        if (GetWarningCallback() == null)
            return;
        GetWarningCallback().Warning(new WarningInfo(warningType, source, description));
    }

    private void WarnUnexpected(string format, params object[] args)
    {
        WarningReporter2.WarnUnknownSource(GetWarningCallback(), format, args);
    }

    private IWarningCallback GetWarningCallback()
    {
        if (loadOptions == null)
            return (IWarningCallback)null;
        return loadOptions.WarningCallback;
    }

    /// <summary>
    /// Table fixes need load options and the internal flag that ignores MS Word VML must be off.
    /// </summary>
    private bool CanFixTables()
    {
        return loadOptions != null && !loadOptions.getInternalIgnoreMsWordVml();
    }

    private Stack<ZenbeMex.Tables.Table> GetNestedTables()
    {
        return nestedTables;
    }
}
internal sealed class PackageLoader
{
    private static readonly TokenDispatcher tokenDispatcher;
    private static readonly PartReader partReader;
    private static readonly NumberingReader numberingReader;
    private static readonly ReaderState readerState;

    /// <summary>
    /// Builds the reader graph once for all loads. The token visitor is created before the cell
    /// border writer that takes it, and it is then given that writer through SetCurrentItem,
    /// closing the cycle. The same ReaderState instance goes into the nonce, the writer and every
    /// context.
    /// </summary>
    static PackageLoader()
    {
        readerState = new ReaderState();
        FieldWriterNode fieldWriter = new FieldWriterNode();
        HyperlinkNodeVisitor hyperlinkVisitor = new HyperlinkNodeVisitor();
        SmartTagReader smartTagReader = new SmartTagReader();
        TokenVisitor tokenVisitor = new TokenVisitor(hyperlinkVisitor, smartTagReader);
        Nonce nonce = new Nonce(fieldWriter, readerState);
        CellBorderWriter cellBorderWriter = new CellBorderWriter(new NumberFormatParser2(fieldWriter, nonce), tokenVisitor, readerState);
        tokenVisitor.SetCurrentItem(cellBorderWriter);
        PackageLoader.tokenDispatcher = new TokenDispatcher(new FieldHandlerContext(nonce, tokenVisitor));
        VmlShapeReader vmlShapeReader = new VmlShapeReader();
        PackageLoader.partReader = new PartReader(nonce, fieldWriter);
        PackageLoader.numberingReader = new NumberingReader(nonce, fieldWriter, vmlShapeReader);
    }

    /// <summary>
    /// The office document part is found relative to the package root, which is why the source
    /// entry is null. The theme part is then found relative to that document part, before the
    /// context is handed to the chart title reader.
    /// </summary>
    internal static void LoadFromBytes(Document document, byte[] officeDocument)
    {
        PackageArchive archive = new PackageArchive(new MemoryStream(officeDocument));
        ArchiveEntry documentEntry = ((ArchiveBase)archive).getRelatedEntry((ArchiveEntry)null, PartNameTable.LookupPartName(BuiltInProperty.OfficeDocument, false));
        ArchiveEntry themeEntry = archive.getRelatedEntry(documentEntry, PartNameTable.LookupPartName(BuiltInProperty.Theme, false));
        ChartTitleReader.read((PackageContext)PackageLoader.CreateContext(document, archive, themeEntry));
    }

    private static ThemeLoadContext CreateContext(Document document, PackageArchive officeDocument, ArchiveEntry themeEntry)
    {
        return new ThemeLoadContext(document, officeDocument, themeEntry, PackageLoader.partReader, PackageLoader.tokenDispatcher, PackageLoader.numberingReader, PackageLoader.readerState);
    }
}
internal sealed class RandomLengthWriter : NodeVisitorBase
{
    public RandomLengthWriter()
    {
    }

    public static readonly RandomLengthWriter Instance = new RandomLengthWriter();

    /// <summary>
    /// Two random bytes form a big-endian value from 0 to 65535; adding 1 pushes a count from 1 to
    /// 65536. For example, bytes 0x01 and 0x00 give 257.
    /// </summary>
    public override void WriteRandomLength(EvalStack d)
    {
        byte[] buf = GuidFactory.getRandomBytes(2);
        int num = (buf[0] << 8 | buf[1]) + 1;
        d.push(CoordinateValue.fromInt(num));
    }
}
internal abstract class EncodedPairBase : Expression3
{
    protected internal EncodedPairBase(ExpressionContext d, FieldElement e, FieldElement x)
        : base(d, e, x)
    {
    }

    protected internal EncodedPairBase(ExpressionContext d, FieldElement e, FieldElement x, FieldElement[] y)
        : base(d, e, x, y)
    {
    }

    /// <summary>
    /// The point at infinity is a single zero byte. Otherwise the normalized point is written as a
    /// prefix byte followed by X. The prefix is 2 or 3 in compressed form, depending on the Y tilde
    /// bit. In uncompressed form the prefix is 4 and Y follows X. For example, 32-byte coordinates
    /// give 33 or 65 bytes.
    /// </summary>
    public override byte[] GetSerializedBytes(bool compressed)
    {
        if (isInfinity())
            return new byte[1];
        Expression3 normalized = normalize();
        byte[] xBytes = normalized.getAffineX().ToBytes();
        if (compressed)
        {
            byte[] result = new byte[xBytes.Length + 1];
            result[0] = (byte)(normalized.getCompressionYTilde() ? 3 : 2);
            Array.Copy(xBytes, 0, result, 1, xBytes.Length);
            return result;
        }
        byte[] yBytes = normalized.getAffineY().ToBytes();
        byte[] encoded = new byte[xBytes.Length + yBytes.Length + 1];
        encoded[0] = (byte)4;
        Array.Copy(xBytes, 0, encoded, 1, xBytes.Length);
        Array.Copy(yBytes, 0, encoded, xBytes.Length + 1, yBytes.Length);
        return encoded;
    }

    /// <summary>
    /// Returns the same sizes that GetSerializedBytes produces: 1 for infinity, then 1 + X or 1 + X
    /// + Y bytes.
    /// </summary>
    public override int GetSerializedLength(bool compressed)
    {
        if (isInfinity())
            return 1;
        if (compressed)
            return 1 + getAffineX().GetByteLength();
        return 1 + getAffineX().GetByteLength() + getAffineY().GetByteLength();
    }

    /// <summary>
    /// Writes the same layout as GetSerializedBytes into the caller's buffer at offset. The buffer
    /// needs GetSerializedLength(compressed) free bytes there.
    /// </summary>
    public override void WriteSerialized(bool compressed, byte[] buffer, int offset)
    {
        if (isInfinity())
        {
            buffer[offset] = (byte)0;
        }
        else
        {
            Expression3 normalized = normalize();
            FieldElement xElement = normalized.getAffineX();
            FieldElement yElement = normalized.getAffineY();
            if (compressed)
            {
                buffer[offset] = (byte)(normalized.getCompressionYTilde() ? 3 : 2);
                xElement.CopyTo(buffer, offset + 1);
            }
            else
            {
                buffer[offset] = (byte)4;
                xElement.CopyTo(buffer, offset + 1);
                yElement.CopyTo(buffer, offset + 1 + xElement.GetByteLength());
            }
        }
    }

    /// <summary>
    /// Scalar multiplication is delegated to the curve's multiplier, with this point and d as
    /// arguments.
    /// </summary>
    public override Expression3 AcceptVisitor(BigNumber d)
    {
        return getCurve().getMultiplier().multiply(this, d);
    }
}
internal sealed class ChildCollector : ItemRouterBase
{
    private PathFigure figure;
    private int segmentIndex;

    internal ChildCollector()
    {
        CreateFigure();
    }

    /// <summary>
    /// Each call advances segmentIndex, whatever the kind. Kind 1 always appends its end point.
    /// Kind 0 appends for segments 0 and 1, inserts segments 6 and 7 at the front, and ignores the
    /// others. For example, with end points A, B and then G, H at indices 6 and 7, the figure
    /// becomes [G, H, A, B].
    /// </summary>
    internal override void AddItemAt(int kind, BezierSegment2 segment, int index)
    {
        switch (kind)
        {
            case 0:
                if (segmentIndex == 0 || segmentIndex == 1)
                    figure.getPoints().Add(segment.getEndPoint());
                else if (segmentIndex == 6 || segmentIndex == 7)
                    figure.getPoints().Insert(segmentIndex - 6, segment.getEndPoint());
                break;
            case 1:
                figure.getPoints().Add(segment.getEndPoint());
                break;
        }
        ++segmentIndex;
    }

    /// <summary>
    /// The new figure is added to the owner's geometry right away, so points added later show up
    /// there.
    /// </summary>
    private void CreateFigure()
    {
        figure = new PathFigure();
        getOwner().getGeometry().getFigures().Add(figure);
    }
}
internal sealed class ScaledWidthSpec : FilteredSelector
{
    internal ScaledWidthSpec()
        : base(StringTable2.Lookup(-2076940181), true, ValueKind3.Number, ArrayHelper3.anyOf(new IFlagChecker[] { ArrayHelper3.ofKind(ValueKind3.Number), ArrayHelper3.percentCheck, ArrayHelper3.autoCheck, ArrayHelper3.inheritCheck }))
    {
    }

    /// <summary>
    /// A single percentage operand is turned into points against a non-zero container width. For
    /// example, 25% of a width of 400 gives 100 points. When the width is zero, the percentage goes
    /// to the parser unchanged.
    /// </summary>
    protected override EvalResult ScaleOperand(EvalResult d, RenderContext e)
    {
        if (d.getCount() == 1 && d.getFirst().getKind() == ElementKind.Percentage && !MathUtil.isZero(e.getContainerWidth()))
        {
            AbsoluteUnit unit = (AbsoluteUnit)d.getFirst();
            d = new EvalResult((ValueKind3)new CssNumber(e.getContainerWidth() * unit.getValue() / 100.0, LengthUnit.Point));
        }
        return OperandParser.parse(d, e);
    }
}
internal sealed class BinaryBlob : ByteTokenBase
{
    private readonly byte[] data;

    /// <summary>
    /// The string is UTF-8 encoded into a new array, so it is stored without a second copy.
    /// </summary>
    public BinaryBlob(string str)
        : this(TextConverter.StringToUtf8Bytes(str), false)
    {
    }

    /// <summary>
    /// The public byte constructor copies the caller's array, so later changes to that array do not
    /// affect the blob.
    /// </summary>
    public BinaryBlob(byte[] encoding)
        : this(encoding, true)
    {
    }

    internal BinaryBlob(byte[] encoding, bool clone)
    {
        if (encoding == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077923293));
        this.data = clone ? ByteArrayHelper.copyOf(encoding) : encoding;
    }

    /// <summary>
    /// A null input returns null, and a BinaryBlob is returned as is. A holder that is not itself
    /// an AsnObject is unwrapped when its archive is a BinaryBlob. A byte array is decoded by the
    /// codec, with IOException rethrown as ArgumentException. Everything else, including a holder
    /// whose archive is not a blob, throws ArgumentException naming the type.
    /// </summary>
    public static BinaryBlob FromObject(object obj)
    {
        if (obj == null)
            return (BinaryBlob)null;
        if (obj is BinaryBlob blob)
            return blob;
        if (obj is IArchiveHolder holder)
        {
            if (!(obj is AsnObject))
            {
                if (holder.Archive() is BinaryBlob innerBlob)
                    return innerBlob;
            }
        }
        else if (obj is byte[] bytes)
        {
            try
            {
                return (BinaryBlob)BinaryBlob.BlobCodec.Codec.EnsureFromBytes(bytes);
            }
            catch (IOException ex)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077923240) + ex.Message);
            }
        }
        throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.getTypeName(obj));
    }

    public static BinaryBlob FromReader(SourceStream obj, bool isExplicit)
    {
        return (BinaryBlob)BinaryBlob.BlobCodec.Codec.EnsureFromSource(obj, isExplicit);
    }

    /// <summary>
    /// A null input throws, and any node that is not a BinaryBlob returns null.
    /// </summary>
    public static BinaryBlob FromSource(NodeBase2 obj)
    {
        if (obj == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077923220));
        if (!(obj is BinaryBlob blob))
            return (BinaryBlob)null;
        return blob;
    }

    public static BinaryBlob FromStream(SourceStream obj, bool isExplicit)
    {
        return (BinaryBlob)BinaryBlob.BlobCodec.Codec.ConvertFromSource(obj, isExplicit);
    }

    public override string ToText()
    {
        return TextConverter.Utf8BytesToString(this.data);
    }

    /// <summary>
    /// Equality and hashing both use the byte contents, so two blobs with equal bytes are equal and
    /// hash alike.
    /// </summary>
    protected override bool EqualsCore(AsnObject other)
    {
        return other is BinaryBlob blob && ByteArrayHelper.areEqual(this.data, blob.data);
    }

    protected override int GetHashCodeCore()
    {
        return ByteArrayHelper.getHashCode(this.data);
    }

    internal override IFrameSink CreateView(int tag)
    {
        return new BinaryPayload2(0, 12, this.data);
    }

    internal override IFrameSink CreateViewRange(int tag, int start, int length)
    {
        return new BinaryPayload2(start, length, this.data);
    }

    internal override OrderedItem CreateCoreView()
    {
        return new ByteReader2(0, 12, this.data);
    }

    internal override OrderedItem CreateCoreViewRange(int start, int length)
    {
        return new ByteReader2(start, length, this.data);
    }

    /// <summary>
    /// Wraps the given array without copying it, so the blob and the caller share the same bytes.
    /// </summary>
    internal static BinaryBlob FromBytes(byte[] octetString)
    {
        return new BinaryBlob(octetString, false);
    }

    internal sealed class BlobCodec : ValueConverter5
    {
        private BlobCodec()
            : base(typeof(BinaryBlob), 12)
        {
        }

        internal static readonly ValueConverter5 Codec = new BinaryBlob.BlobCodec();
    }
}
internal sealed class ShapeBounds2 : RecordBase3
{
    private RectangleF bounds;

    public ShapeBounds2()
    {
    }

    /// <summary>
    /// Stores the rectangle read from the record. Until this runs, GetBounds returns the default
    /// all-zero rectangle.
    /// </summary>
    protected override void ReadBounds()
    {
        this.SetBounds(this.getReader().readRectangle());
    }

    public RectangleF GetBounds()
    {
        return this.bounds;
    }

    private void SetBounds(RectangleF boundsBox)
    {
        this.bounds = boundsBox;
    }
}
