/*
 * Writes list paragraphs of a document as HTML: it decides for each paragraph whether it becomes
 * an HTML list item, opens and closes nested list elements, and writes labels and spacer spans. A
 * stack of entries mirrors the list elements that are currently open. WriteListItemStart matches
 * that stack to each paragraph's list id and level, and Close empties it at the end. For lists
 * whose label kind is Css, OpenList adds class rules holding a counter reset and label content,
 * and reuses a class when the same pair comes up again. WriteListItemContent writes the paragraph
 * body and then the original label, the final label or both, depending on the paragraph's revision
 * state.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System.Text;

/// <summary>
/// Exports list labels.
/// </summary>
internal sealed partial class HtmlParagraphExporter : ParagraphExporterBase
{
    /// <summary>
    /// Set to false when an item start is written and to true once its content is written, so
    /// callers can tell which half of an item was last emitted.
    /// </summary>
    private bool insideListItem;
    private readonly HtmlSaveOptions saveOptions;
    private readonly MetaWriter metaWriter;
    private readonly INodeVisitor3 visitor;
    private readonly ParagraphFormatWriter formatWriter;
    private readonly CssStyleWriter styleWriter;
    private readonly FontSpanWriter fontSpanWriter;
    private readonly CssWriter cssWriter;
    private readonly ParagraphVisitor2 paragraphVisitor;
    /// <summary>
    /// The top entry is the innermost open list element. Each entry also counts how many item tags
    /// it has opened.
    /// </summary>
    private readonly Stack<ListStackEntry> listStack;
    /// <summary>
    /// Numbers the generated list class names; it only advances when a new class is created.
    /// </summary>
    private int classCounter;

    private readonly StateTracker stateTracker;
    /// <summary>
    /// Null when labels are exported as inline text or the option is unrecognised. Otherwise it
    /// gives each list id its label kind.
    /// </summary>
    private readonly ListInfoMap listInfoMap;
    /// <summary>
    /// Keyed by counter reset plus label content, so lists that would produce identical CSS share
    /// one class and one pair of rules.
    /// </summary>
    private readonly Dictionary<ListStyleKey, string> listClasses;

    internal HtmlParagraphExporter(Document doc, HtmlSaveOptions options, MetaWriter metaWriter, INodeVisitor3 visitor, ParagraphFormatWriter formatWriter, CssStyleWriter styleWriter, FontSpanWriter fontSpanWriter, CssWriter cssWriter, ParagraphVisitor2 paragraphVisitor, StateTracker stateTracker)
    {
        // saveOptions must be assigned before CreateListInfoMap runs, because that method switches
        // on it.
        saveOptions = options; this.metaWriter = metaWriter; this.visitor = visitor; this.formatWriter = formatWriter; this.styleWriter = styleWriter; this.fontSpanWriter = fontSpanWriter; this.cssWriter = cssWriter; this.paragraphVisitor = paragraphVisitor;
        listStack = new Stack<ListStackEntry>();
        this.stateTracker = stateTracker;
        listInfoMap = CreateListInfoMap(doc);
        listClasses = new Dictionary<ListStyleKey, string>();
    }

    private static readonly int[] SpecialIndentValues = new int[] { 30, 40, 50 };

    // Determines whether a list with the given id is open.
    internal bool ContainsListId(int listId)
    {
        // Stack enumeration runs from top to bottom, and every open entry is checked, not only the
        // innermost one.
        foreach (ListStackEntry entry in listStack)
        {
            if (entry.GetListId() == listId)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Does nothing; lists are opened and closed only from WriteListItemStart and Close.
    /// </summary>
    internal override void BeforeParagraph(Paragraph para)
    {
    }

    internal override void Close()
    {
        // Each CloseList also ends that entry's open item tag, so this leaves no list or item
        // element open.
        while (listStack.Count > 0)
            CloseList();
    }

    internal bool IsInsideListItem()
    {
        return insideListItem;
    }

    private void SetInsideListItem(bool value)
    {
        insideListItem = value;
    }

    protected override void WriteListItemStart(Paragraph para, ParagraphFormat3 format, ParagraphFlags flags, bool writeSpacing)
    {
        // An empty stack reports level -1, so a level-0 paragraph gives 0 - (-1) = 1 and skips
        // this block, falling through to open its first list below.
        if (format.GetListLevel() - GetCurrentLevel() <= 0)
        {
            // Unwinds deeper lists. For example, with levels 0, 1 and 2 open and a level-0
            // paragraph, two lists are closed and level 0 stays open.
            while (GetCurrentLevel() > format.GetListLevel())
                CloseList();

            // At the same level but in a different list, the current list is swapped for a new one
            // rather than nested inside it.
            if (format.GetListId() != GetCurrentListId())
            {
                if (GetCurrentListId() != -1)
                    CloseList();
                OpenList(para, format);
            }
        }

        // Only one list is opened per call, even when the level jumps by more than one. Its entry
        // records the paragraph's level, so after this the difference is 0.
        if (format.GetListLevel() - GetCurrentLevel() > 0)
        {
            OpenList(para, format);
        }

        // Ends the previous item in the current list. An item of an outer list stays open while a
        // nested list is written, which places the nested list inside it.
        CloseListItem();
        visitor.GetRoot().StartTag(StringTable.GetString(1247618075), AttrKind.Indented);

        // The count is raised after the item tag starts; CloseListItem relies on a count above
        // zero to know an item tag is open.
        ListStackEntry entry = GetCurrentEntry();
        int count = entry.GetItemCount();
        entry.SetItemCount(count + 1);

        if (paragraphVisitor != null)
            paragraphVisitor.VisitListItem(para, format);

        metaWriter.WriteListItemMeta(para, format);

        ParagraphListInfo listInfo = ParagraphListInfo.Create(para);
        // Only lists whose kind is Css get automatic label content, so the attribute writer is
        // told whether the label comes from CSS.
        ListLabelKind labelKind = listInfoMap[listInfo.GetList().ListId];
        visitor.GetContext().WriteListItemAttributes(para, format, GetCurrentEntry().IsFirstItem(), labelKind == ListLabelKind.Css, flags, saveOptions.ExportRoundtripInformation);

        WriteLabelSpacing(para);
        SetInsideListItem(false);
    }

    protected override void WriteListItemContent(Paragraph para, ParagraphFormat3 format, ParagraphFlags flags, bool writeSpacing)
    {
        formatWriter.ExportParagraph(para, format, flags, writeSpacing);
        // Formatting state is cleared after the body is written, so the label and spacer below
        // start from fresh state.
        stateTracker.Reset();

        ParagraphListInfo pWrap = ParagraphListInfo.Create(para);
        bool trackChangesEnabled = pWrap.HasTrackedChanges();
        // Uses the non-short-circuit & on two bools; both sides are already computed, so the
        // result is the same as &&.
        if ((saveOptions.ExportRoundtripInformation & trackChangesEnabled) == true)
        {
            visitor.GetRoot().StartTag(StringTable.GetString(1247103157));

            PropertyBag7 hashtable = new PropertyBag7();
            hashtable.Add(new RuleEntry(StringTable.GetString(1247677702), Value2.TextSymbol171));
            visitor.GetRoot().StartTag(hashtable.ToStyleString());
        }

        double right = 0;
        // True when the paragraph is a list item in both the original and final views but its
        // label differs between them. In that case both labels are written.
        bool beforeInitialPageBreaks = para.IsFinalListItem() && para.IsOriginalListItem() && para.ListLabel.GetOriginalLabel() != para.ListLabel.GetFinalLabel();
        double beforeInitialPageBreaksOffset = 0;
        bool written = false;

        // Writes the original label when both labels differ, or when the paragraph was a list item
        // only before its revisions.
        if (beforeInitialPageBreaks || (para.IsOriginalListItem() && !para.IsFinalListItem()))
        {
            WriteOriginalLabel(para, beforeInitialPageBreaks);

            ParagraphSpacing originalMargins = ParagraphSpacing.FromParagraphRevisions(para, RevisionsView.Original);
            if (originalMargins.GetSpaceAfter() > 0)
                right = originalMargins.GetSpaceAfter();

            // Kept so the final spacer width can be reduced by the original label's indent when
            // both labels are written.
            beforeInitialPageBreaksOffset = originalMargins.GetIndent();
            
            written = true;
        }

        // Writes the final label when both labels differ, or when the paragraph is a list item
        // only after revisions. The spacer takes the larger space-after of the views written.
        if (beforeInitialPageBreaks || (!para.IsOriginalListItem() && para.IsFinalListItem()))
        {
            WriteFinalLabel(para, beforeInitialPageBreaks);
            ParagraphSpacing finalMargins = ParagraphSpacing.FromParagraphRevisions(para, RevisionsView.Final);
            right = Math.Max(right, finalMargins.GetSpaceAfter());
            written = true;
        }

        // Neither revision case applied. A plain final list item gets its label from the current
        // view with no revision spans.
        if (!written)
        {
            if (para.IsFinalListItem())
            {
                pWrap = ParagraphListInfo.Create(para);

                WriteLabelText(para, pWrap.GetFont(), pWrap.GetLabelText());
            }

            ParagraphSpacing margins = ParagraphSpacing.FromParagraphRevisions(para, RevisionsView.Final);
            right = Math.Max(right, margins.GetSpaceAfter());
        }

        // Example: original space-after 20 and indent 5, final space-after 18 gives max(20, 18) -
        // 5 = 15.
        if (beforeInitialPageBreaks)
            right -= beforeInitialPageBreaksOffset;

        if (writeSpacing)
            WriteSpacer(right, false);
        if ((saveOptions.ExportRoundtripInformation & trackChangesEnabled) == true)
        {
            visitor.GetRoot().EndTag(StringTable.GetString(1247103157));
        }

        // Marks that the item's content has been written; WriteListItemStart resets this for the
        // next item.
        SetInsideListItem(true);
    }

    protected override bool IsHtmlListItem(Paragraph para, ParagraphFormat3 format)
    {
        switch (saveOptions.ExportListLabels)
        {
            case ExportListLabels.Auto:
                // Inline text labels are not written as HTML lists.
                ParagraphListInfo pWrap = ParagraphListInfo.Create(para);
                return listInfoMap[pWrap.GetList().ListId] != ListLabelKind.InlineText;

            case ExportListLabels.AsInlineText:
                return false;

            case ExportListLabels.ByHtmlTags:
                // With HTML tags forced, deleted-revision paragraphs are still kept out of HTML
                // lists.
                if (para.IsDeleteRevision)
                    return false;
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// The map built here sets the label kind that IsHtmlListItem, WriteListItemStart and OpenList
    /// read by list id.
    /// </summary>
    private ListInfoMap CreateListInfoMap(Document doc)
    {
        switch (saveOptions.ExportListLabels)
        {
            case ExportListLabels.Auto:
                return AutoListLabelFactory.Create(doc, saveOptions);

            case ExportListLabels.AsInlineText:
                return null;

            case ExportListLabels.ByHtmlTags:
                return HtmlListLabelFactory.Create(doc, saveOptions);

            default:
                return null;
        }
    }

    private void OpenList(Paragraph para, ParagraphFormat3 format)
    {
        ParagraphListInfo pWrap = ParagraphListInfo.Create(para);

        ListLevel level = pWrap.GetListLevel();

        // Bulleted levels use one tag and all others use a second tag. Only the second kind gets a
        // number attribute, and only when that number is not 1.
        if (ListLabelHelper.IsBulleted(level))
            visitor.GetRoot().StartTag(StringTable.GetString(1247618101));
        else
        {
            visitor.GetRoot().StartTag(StringTable.GetString(1247618092));

            if (saveOptions.IsSimplifiedOutput() == false)
            {
                int num = pWrap.GetNumber();
                if (num != 1)
                {
                    visitor.GetRoot().WriteAttribute(StringTable.GetString(1246911068), num.ToString());
                }
            }
        }

        // The format attribute is left out for simplified output, for custom level formats, and
        // when list types are suppressed.
        if (saveOptions.IsSimplifiedOutput() == false && level.HasCustomFormat() == false && saveOptions.IsListTypeSuppressed() == false)
        {
            ListStyle2 nf = ListStyle2.FromListLevel(level);
            visitor.GetRoot().WriteAttribute(StringTable.GetString(1247136171), nf.GetDisplayFormat());
        }

        bool writtenBookmark = false;

        // The entry is pushed before label content is built, so FindEntry in BuildLabelContent can
        // resolve this level's own placeholder to a counter reference.
        ListStackEntry decision = new ListStackEntry(format.GetListId(), format.GetListLevel());
        listStack.Push(decision);

        // Only print the HTML List Label automatic text when the definition of the source list is CSS based.
        if (listInfoMap[pWrap.GetList().ListId] == ListLabelKind.Css)
        {
            PropertyBag7 indexTable = new PropertyBag7();
            string sourceListId = FormatHelper.FormatIntCurrent(pWrap.GetList().ListId);
            string levelId = FormatHelper.FormatIntCurrent(level.GetLevelIndex());
            // The key joins the list id and level index, giving each list level its own counter
            // name. It is stored on the entry so deeper levels can refer to it.
            string uniqueLevelId = StringTable.GetString(1247797534) + sourceListId + StringTable.GetString(1247130987) + levelId;
            decision.SetLevelKey(uniqueLevelId);

            // Look into the dictionary for existing entries of the list definition put into the list.
            ListStyleKey hashKey = new ListStyleKey();
            hashKey.SetCounterReset(CreateCounterReset(uniqueLevelId, pWrap.GetNumber()));
            hashKey.SetContent(BuildLabelContent(pWrap));
            string cssClassTag;
            bool exists = listClasses.TryGetValue(hashKey, out cssClassTag);

            // These properties are written into a rule only when a new class is created; a reused
            // class already has its rules.
            indexTable.Add(StringTable.GetString(1247615301), hashKey.GetCounterReset());
            indexTable.Add(StringTable.GetString(1247614380), StringTable.GetString(1247103498));

            if (exists == false)
            {
                classCounter++;
                cssClassTag = StringTable.GetString(1247797506) + FormatHelper.FormatIntCurrent(classCounter);
                // The numbered name is passed through the CSS writer, which may return a different
                // name if this one is already taken.
                cssClassTag = cssWriter.GetUniqueClassName(cssClassTag);

                listClasses[hashKey] = cssClassTag;

                NameMatchRule s1Selector = ClassSelectorFactory.ForClass(cssClassTag);
                CssRuleEntry rule = new CssRuleEntry(s1Selector, indexTable);
                cssWriter.AddRule(rule);

                // Build the number rule based on the level definition.
                PropertyBag7 numberRule = new PropertyBag7();
                numberRule.Add(StringTable.GetString(1247615273), uniqueLevelId);
                numberRule.Add(StringTable.GetString(1247103946), BuildLabelContent(pWrap));

                PropertyBag7 beforeTable = numberRule;
                visitor.GetContext().AddLabelStyles(para, beforeTable);

                // The second rule targets item elements that are descendants of the new class, and
                // holds the counter and label content built from the level format.
                ClassSelectorFactory s2Selector = ClassSelectorFactory.ForElement(StringTable.GetString(1247618075)).Descendant(s1Selector);

                CssRuleEntry beforeRule = new CssRuleEntry(s2Selector, beforeTable);
                cssWriter.AddRule(beforeRule);
            }

            visitor.GetRoot().WriteAttribute(StringTable.GetString(1247103215), cssClassTag);
            // A class attribute was written, so WriteListAttributes is called with false for its
            // final flag.
            writtenBookmark = true;
        }

        visitor.GetContext().WriteListAttributes(para, writtenBookmark == false);
    }

    /// <summary>
    /// Builds the counter reset from the level key and, if the start is not 1, one less than the
    /// start. For example, 5 gives 4 and 0 gives -1. A start of 1 writes only the name, which
    /// leaves the CSS counter at its default of zero.
    /// </summary>
    private static DecorationSet CreateCounterReset(string levelKey, int number)
    {
        DecorationSet result = new DecorationSet();
        result.Add(new EncodableObject(levelKey));
        if (number != 1)
            result.Add(new RealNumberToken(number - 1));

        return result;
    }

    /// <summary>
    /// Turns the level's number format into a sequence of literal text and counter references. Each
    /// placeholder refers to a level; that level becomes a counter reference if it is open on the
    /// stack, and otherwise becomes its formatted number. For example, with level 0 not open and
    /// numbered 3, and level 1 open, a format of placeholder-0, '.', placeholder-1 gives the
    /// literal "3." followed by a counter for level 1.
    /// </summary>
    private DecorationSet BuildLabelContent(ParagraphListInfo listInfo)
    {
        DecorationSet result = new DecorationSet();
        StringBuilder buffer = new StringBuilder();

        int index = 0;
        for (int i = 0; i < listInfo.GetListLevel().NumberFormat.Length; i++)
        {
            char ch = listInfo.GetListLevel().NumberFormat[i];
            if (ListLevel.IsLevelPlaceholder(ch) == true)
            {
                // The placeholder character's numeric value is used directly as the index into the
                // list's levels.
                int numberIndex = ch;
                ListLevel numListLevel = listInfo.GetList().ListLevels[numberIndex];
                bool noNumber = numListLevel.NumberStyle == NumberStyle.None;

                ListStackEntry numberDecision = FindEntry(listInfo.GetList().ListId, numberIndex);
                if (numberDecision != null)
                {
                    // Pending literal text is flushed first so the output keeps the order of the
                    // format string.
                    if (buffer.Length > 0)
                    {
                        result.Add(new ArgumentValue(buffer.ToString()));
                        buffer = new StringBuilder();
                    }

                    DecorationSet numberRule = new DecorationSet();
                    numberRule.Add(new EncodableObject(numberDecision.GetLevelKey()));
                    // Levels with no number style use a fixed string-table entry in place of a
                    // number format. The format is appended only when it differs from another
                    // string-table entry.
                    string listNumNodeSeparator = !noNumber ? ListStyle2.FromListLevel(numListLevel).GetNumberFormat() : StringTable.GetString(1247103498);

                    if (listNumNodeSeparator != StringTable.GetString(1247136160))
                    {
                        numberRule.Add(new LineBreakRun());
                        numberRule.Add(new EncodableObject(listNumNodeSeparator));
                    }

                    result.Add(new FieldCode2(StringTable.GetString(1247735505), numberRule));
                }
                else if (!noNumber)
                {
                    // index counts placeholders seen so far and selects the matching entry of the
                    // paragraph's level numbers. A level with no number style adds nothing.
                    String num = NumberFormatter2.FormatNumber(Convert.ToInt32(listInfo.GetLevelNumbers()[index]), numListLevel.NumberStyle, true);
                    buffer.Append(num);
                }

                index++;
            }
            else
            {
                buffer.Append(ch);
            }
        }

        if (buffer.Length > 0)
            result.Add(new ArgumentValue(buffer.ToString()));

        // An empty format still yields one empty argument, so the content value is never empty.
        if (result.GetCount() == 0)
            result.Add(new ArgumentValue(String.Empty));

        return result;
    }

    private ListStackEntry FindEntry(int listId, int level)
    {
        // Stack enumeration goes from top to bottom, so the innermost matching entry is returned.
        foreach (ListStackEntry entry in listStack)
        {
            if (listId == entry.GetListId() && level == entry.GetLevel())
                return entry;
        }

        return null;
    }

    private void CloseList()
    {
        // The entry's open item is ended before the list tag itself, and the entry is popped last,
        // so GetCurrentEntry still refers to it while closing.
        CloseListItem();

        visitor.GetRoot().EndTag();
        listStack.Pop();
    }

    private void WriteSpacer(double width, bool isListItemStart)
    {
        if (width <= 0)
            return;

        // The width is clamped to 0..1584 points. The entity count is rounded: for example, 35
        // gives 35 × 0.6857… + 0.5 = 24.5, which becomes 24.
        width = MathUtil.Clamp(width, 0, 1584);
        int num1 = (int)(width * 0.6857142857142857 + 0.5);
        HtmlWriter writer = visitor.GetRoot();
        writer.StartTag(StringTable.GetString(1247103157));

        PropertyBag7 indexTable = new PropertyBag7();
        indexTable.Add(new CssLength(7, LengthUnit.Point), new ArgumentValue(StringTable.GetString(1247023730)));
        indexTable.Add(new RuleEntry(StringTable.GetString(1247615198), Value2.TextSymbol057));
        indexTable.Add(new RuleEntry(StringTable.GetString(1247139337), new CssLength(width, LengthUnit.Point)));

        if (saveOptions.ExportRoundtripInformation)
        {
            // With round-trip information on, a marker is added for every item-start spacer, and
            // for other spacers only when more than one entity would be counted.
            if (isListItemStart == true || num1 > 1)
            {
                Value2 marker = isListItemStart ? Value2.TextSymbol171 : Value2.TextSymbol172;
                indexTable.Add(new RuleEntry(StringTable.GetString(1247677702), marker));
            }
        }

        writer.StartTag(indexTable.ToStyleString());
        // The pre-decrement writes num1 - 1 entities, so 24 gives 23; a count of 0 or 1 writes
        // none, and the text after them is always written.
        while ((--num1) > 0)
            writer.WriteEntity(StringTable.GetString(1247731177));
        writer.WriteText(StringTable.GetString(1247032340));

        writer.EndTag(StringTable.GetString(1247103157));
    }

    private void WriteOriginalLabel(Paragraph para, bool forceRevision)
    {
        // Revision details come from the paragraph's original-revision properties, otherwise from
        // an insert revision on the paragraph break, otherwise (when forced) from an empty author
        // and DateTime.MinValue.
        ParagraphListInfo pWrap = ParagraphListInfo.Create(para, RevisionsView.Original);
        Font f = pWrap.GetFont();
        if (para.GetParagraphProperties().HasOriginalRevision())
        {
            fontSpanWriter.StartOriginal(true, saveOptions.ExportRoundtripInformation, para.GetParagraphProperties().GetOriginalRevision().GetAuthor(), para.GetParagraphProperties().GetOriginalRevision().GetDateTime(), false);
            fontSpanWriter.StartOriginal(f, para.GetParagraphProperties().GetOriginalRevision().GetAuthor(), forceRevision);
        }
        else if (para.GetBreakRunProperties().HasInsertRevision() == true)
        {
            fontSpanWriter.StartOriginal(true, saveOptions.ExportRoundtripInformation, para.GetBreakRunProperties().GetInsertRevision().GetAuthor(), para.GetBreakRunProperties().GetInsertRevision().GetDateTime(), false);
            fontSpanWriter.StartOriginal(f, para.GetBreakRunProperties().GetInsertRevision().GetAuthor(), false);
        }
        else if (forceRevision == true)
        {
            fontSpanWriter.StartOriginal(true, saveOptions.ExportRoundtripInformation, String.Empty, DateTime.MinValue, true);
            fontSpanWriter.StartOriginal(f, String.Empty, true);
        }

        WriteLabelText(para, f, pWrap.GetLabelText());

        fontSpanWriter.End();
    }

    private void WriteFinalLabel(Paragraph para, bool forceRevision)
    {
        // Same source order as WriteOriginalLabel, but read from the final view and with final
        // revision spans.
        ParagraphListInfo pWrap = ParagraphListInfo.Create(para, RevisionsView.Final);
        Font f = pWrap.GetFont();
        if (para.GetParagraphProperties().HasFinalRevision())
        {
            fontSpanWriter.StartFinal(true, saveOptions.ExportRoundtripInformation, para.GetParagraphProperties().GetFinalRevision().GetAuthor(), para.GetParagraphProperties().GetFinalRevision().GetDateTime(), false);
            fontSpanWriter.StartFinal(f, para.GetParagraphProperties().GetFinalRevision().GetAuthor(), false);
        }
        else if (para.GetBreakRunProperties().HasInsertRevision() == true)
        {
            fontSpanWriter.StartFinal(true, saveOptions.ExportRoundtripInformation, para.GetBreakRunProperties().GetInsertRevision().GetAuthor(), para.GetBreakRunProperties().GetInsertRevision().GetDateTime(), false);
            fontSpanWriter.StartFinal(f, para.GetBreakRunProperties().GetInsertRevision().GetAuthor(), false);
        }
        else if (forceRevision == true)
        {
            fontSpanWriter.StartFinal(true, saveOptions.ExportRoundtripInformation, String.Empty, DateTime.MinValue, true);
            fontSpanWriter.StartFinal(f, String.Empty, true);
        }

        WriteLabelText(para, f, pWrap.GetLabelText());

        fontSpanWriter.End();
    }

    private void WriteLabelText(Paragraph para, Font font, string labelText)
    {
        // It's possible that a list level got an unset bidi style under certain conditions.
        font.Bidi = para.ParagraphFormat.Bidi;

        // Both hidden checks read the paragraph break's properties, which pairs the opening tag
        // here with the closing tag at the end.
        HtmlWriter writer = visitor.GetRoot();

        if (para.GetBreakRunProperties().IsHidden() == true)
        {
            writer.StartTag(StringTable.GetString(1247103157));
            writer.WriteAttribute(StringTable.GetString(1247079222), StringTable.GetString(1247079184));
        }

        if (saveOptions.CssStyleSheetType == CssStyleSheetType.Inline)
        {
            styleWriter.WriteLabel(labelText, font);
        }
        else
        {
            PropertyBag4 pp = para.GetParagraphProperties();
            // For non-inline style sheets, the label gets its own wrapping tag with the
            // paragraph-break font attributes when the first-line indent is not 10, or when the
            // properties contain any of SpecialIndentValues.
            bool brPresent = pp.FirstLineIndent() != 10 || pp.ContainsAny(SpecialIndentValues);
            if (brPresent == true)
            {
                writer.StartTag(StringTable.GetString(1247103157));
                visitor.GetContext().WriteFontAttributes(para.ParagraphBreakFont, ScriptClass.Ascii, ApplyFlags.ListLabel, null, visitor.IsAttached());
            }

            styleWriter.WriteLabel(labelText, font);

            if (brPresent == true)
                writer.EndTag(StringTable.GetString(1247103157));
        }

        if (para.GetBreakRunProperties().IsHidden())
            writer.EndTag(StringTable.GetString(1247103157));
    }

    private void WriteLabelSpacing(Paragraph para)
    {
        // Space after the label depends on whether this is the list's first item and on pretty
        // formatting. Passing true marks the spacer as an item start.
        ParagraphSpacing margins = ParagraphSpacing.FromParagraph(para, GetCurrentEntry().IsFirstItem(), saveOptions.PrettyFormat);
        WriteSpacer(margins.GetSpaceAfter(), true);
    }

    private void CloseListItem()
    {
        // A count of zero means no item tag has been opened on this entry, so nothing is ended.
        if (GetCurrentEntry() != null && GetCurrentEntry().GetItemCount() > 0)
        {
            visitor.GetRoot().EndTag(StringTable.GetString(1247618075));
            visitor.GetContext().EndListItem();
        }
    }

    private int GetCurrentLevel()
    {
        // Returns -1 for an empty stack, below every real level, so the first list paragraph
        // always opens a list.
        if (GetCurrentEntry() == null)
            return -1;
        return GetCurrentEntry().GetLevel();
    }

    private int GetCurrentListId()
    {
        // Returns -1 for an empty stack, so a real list id always differs and triggers a new list.
        if (GetCurrentEntry() == null)
            return -1;
        return GetCurrentEntry().GetListId();
    }

    private sealed partial class ListStackEntry
    {
        private int listId;
        private int level;
        private string levelKey;
        private int itemCount;

        internal ListStackEntry(int listId, int level)
        {
            SetListId(listId);
            SetLevel(level);
            // The level key stays empty unless OpenList sets it for a Css-kind list.
            SetLevelKey(string.Empty);
        }
    }
}
