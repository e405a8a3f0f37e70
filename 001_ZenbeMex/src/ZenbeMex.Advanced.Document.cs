/*
 * Writes the style and body markup of a document export. Each Write method opens a style element
 * through WriteStyleStart, adds attributes and child elements from the item's paragraph, run,
 * shape or section properties through the injected writers, and then closes it. All output goes to
 * the context's content writer. Style names pass through a registry kept on the context, so a
 * repeated name gets a numeric suffix. Parent style names come from ResolveStyle, which follows
 * format-change records back to a former style. Field instructions are parsed with one regular
 * expression whose numbered capture groups drive switch elements.
 */
using System.Text;
using System.Text.RegularExpressions;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Notes;

internal sealed class PageWriter
{
    private readonly OdtWriter mContext;
    private readonly IdProvider mIds;
    private readonly RevisionExporter mRevisionExporter;
    private readonly AttributeEncoder mAttributeEncoder;
    private readonly ShapeWriter mShapeWriter;
    private readonly ParagraphPropertyWriter mParagraphPropertyWriter;
    private readonly SectionColumnsWriter mColumnsWriter;

    internal PageWriter(OdtWriter context, IdProvider ids, RevisionExporter revisionExporter, AttributeEncoder attributeEncoder, ShapeWriter shapeWriter, ParagraphPropertyWriter paragraphPropertyWriter, SectionColumnsWriter columnsWriter)
    {
        mContext = context;
        mIds = ids;
        mRevisionExporter = revisionExporter;
        mAttributeEncoder = attributeEncoder;
        mShapeWriter = shapeWriter;
        mParagraphPropertyWriter = paragraphPropertyWriter;
        mColumnsWriter = columnsWriter;
    }

    /// <summary>
    /// Compiled once and shared by all instances; WriteFieldSwitches reads capture groups 1 through
    /// 22 of each match by number, so reordering the pattern's groups changes which switch each
    /// group drives.
    /// </summary>
    private static readonly Regex gFieldSwitchRegex = new Regex(StringTable.Get(1247333968), RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

    /// <summary>
    /// Counters are reset both before and after, so numbering inside the body starts fresh and does
    /// not carry into whatever is written next.
    /// </summary>
    internal void WriteDocumentBody()
    {
        MarkupWriter writer = mContext.GetContentWriter();
        mContext.ResetCounters();
        mContext.SetSaveMode(ExportMode.Normal);

        writer.StartElement(StringTable.Get(1247342633));
        // Deletions are handled once, before any section is visited.
        mRevisionExporter.ProcessDeletions();

        foreach (Section section in mContext.GetDocument().Sections)
        {
            // Each section becomes the context's current section before it accepts the context as
            // visitor, because section names and markers read the current section.
            mContext.SetCurrentSection(section);
            mContext.GetCurrentSection().Accept(mContext);
        }

        writer.EndElement(StringTable.Get(1247342633));
        mContext.ResetCounters();
    }

    internal void WriteShape(ShapeBase shape, bool isMath)
    {
        // Math shapes get a text style name and family and only run properties; other shapes get a
        // graphic style plus shape and writing-mode properties.
        string name = isMath ? mIds.NextTextStyleName() : mIds.NextGraphicStyleName();
        string family = isMath ? StringTable.Get(1247207609) : StringTable.Get(1247600415);
        this.WriteStyleStart(name, family, this.GetParentStyleName(shape));
        if (isMath)
            mAttributeEncoder.WriteRunProperties(shape, shape.GetRunPr());
        else
        {
            mShapeWriter.WriteShape(shape);
            this.WriteWritingMode(shape);
        }

        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    private void WriteWritingMode(ShapeBase shape)
    {
        // A child element is emitted only for vertical flows; horizontal or unset flow writes
        // nothing.
        if (IsVerticalTextFlow(shape))
        {
            MarkupWriter writer = mContext.GetContentWriter();
            writer.StartElement(StringTable.Get(1247342424));
            writer.WriteAttribute(StringTable.Get(1247341273), StringTable.Get(1247608939));
            writer.EndElement(StringTable.Get(1247342424));
        }
    }

    private static bool IsVerticalTextFlow(ShapeBase shape)
    {
        // Only the directly set value under key 136 is read; when nothing is set directly, the
        // value is null and the flow counts as not vertical.
        object layoutFlow = shape.GetShapePr().GetDirect(136);
        return layoutFlow != null && ((LayoutFlow)layoutFlow == LayoutFlow.TopToBottom || (LayoutFlow)layoutFlow == LayoutFlow.TopToBottomIdeographic);
    }

    internal void WriteRun(Run run, RunInfo info)
    {
        MarkupWriter writer = mContext.GetContentWriter();
        // Two styles are written per run: a simple style with one alignment child, then a text
        // style carrying the run properties.
        this.WriteSimpleElement(mIds.NextRubyStyleName(), StringTable.Get(1247682547));
        writer.StartElement(StringTable.Get(1247339594));
        writer.WriteAttribute(StringTable.Get(1247333797), DocumentCodeTables.RuToCode(info.Alignment));
        writer.WriteAttribute(StringTable.Get(1247339574), StringTable.Get(1247232003));
        writer.EndElement(StringTable.Get(1247339594));
        writer.EndElement(StringTable.Get(1247333815));

        this.WriteStyleStart(mIds.NextTextStyleName(), StringTable.Get(1247207609), this.GetParentStyleName(run));
        // Run properties come from the first text run only, so info must hold at least one text
        // run.
        mAttributeEncoder.WriteRunProperties(run, info.GetTextRuns()[0].RunPr);
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    internal void WriteInline(Inline inline)
    {
        // Deleted runs outside a frame are dropped unless they also carry a run-format revision.
        if (this.IsSkipped(inline))
            return;

        string parentStyleName = null;
        // A hyperlink-styled run inside a drawing gets no parent style, so parentStyleName stays
        // null.
        if (!this.IsHyperlinkRun(inline))
            parentStyleName = this.GetParentStyleName(inline);

        string name = mIds.NextTextStyleName();
        this.WriteStyleStart(name, StringTable.Get(1247207609), parentStyleName);
        mAttributeEncoder.WriteRunProperties(inline, inline.GetRunPr());
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    /// <summary>
    /// Checks run in a fixed order: a style resolves to itself, paragraphs and footnotes use
    /// paragraph styles, and shapes use their paragraph's style. Anything else is cast to Inline,
    /// so any other type throws InvalidCastException.
    /// </summary>
    internal Style ResolveStyle(IItemStore item)
    {
        Style style = item as Style;
        if (style != null)
            return style;

        Paragraph paragraph = item as Paragraph;
        if (paragraph != null)
            return ResolveParagraphStyle(mContext, paragraph);

        Footnote footnote = item as Footnote;
        if (footnote != null)
            return footnote.ParentParagraph.GetParagraphStyle();

        if (item is Shape || item is GroupShape)
            return GetShapeStyle(item);

        Inline inline = (Inline)item;
        // A run format-change record (key 10010) holding an old style id (key 1000) makes the
        // former style win, unless that style is the default paragraph font.
        ColumnBalance formatChange = (ColumnBalance)inline.GetRunPr().GetDirect(10010);
        if (formatChange != null)
        {
            object styleId = formatChange.GetOldProperties().GetDirect(1000);
            if (styleId != null)
            {
                Style formerStyle = mContext.GetDocument().Styles.GetByIstd((int)styleId, 0);
                if (formerStyle != null && formerStyle.StyleIdentifier != StyleIdentifier.DefaultParagraphFont)
                    return formerStyle;
            }
        }

        // Otherwise the style found by name from the run properties is used, again ignoring the
        // default paragraph font; no match gives null.
        Style runStyle = inline.Document.Styles.FindStyle(inline.GetRunPr().FirstLineIndent(), false);
        if (runStyle != null && runStyle.StyleIdentifier != StyleIdentifier.DefaultParagraphFont)
            return runStyle;

        return null;
    }

    private static Style ResolveParagraphStyle(OdtWriter context, Paragraph paragraph)
    {
        // The former style from GetByIstd is returned directly, without the default-paragraph-font
        // check that the run path applies.
        ColumnBalance formatChange = (ColumnBalance)paragraph.GetParaPr().GetDirect(10010);
        if (formatChange != null)
        {
            object styleId = formatChange.GetOldProperties().GetDirect(1000);
            if (styleId != null)
                return context.GetDocument().Styles.GetByIstd((int)styleId, 0);
        }

        return paragraph.GetParagraphStyle();
    }

    private static Style GetShapeStyle(IItemStore item)
    {
        ShapeBase shape = (ShapeBase)item;
        Paragraph paragraph = shape.ParentParagraph;
        // A shape inside a group takes the group's paragraph instead of its own ParentParagraph;
        // no paragraph yields null.
        GroupShape group = shape.ParentNode as GroupShape;
        if (group != null)
            paragraph = group.ParentParagraph;

        if (paragraph != null)
            return paragraph.GetParagraphStyle();

        return null;
    }

    private bool IsSkipped(Inline inline)
    {
        // In-frame output keeps deleted runs; elsewhere a deleted run is kept only when it has a
        // run-format revision.
        return inline.IsDeleteRevision && !mContext.GetIsInFrame() && !RevisionExporter.HasRunFormatRevision(inline);
    }

    private bool IsHyperlinkRun(Inline inline)
    {
        // Both conditions must hold: the character style is Hyperlink and the context is writing a
        // drawing.
        return inline.GetCharacterStyle().StyleIdentifier == StyleIdentifier.Hyperlink && mContext.GetIsInDrawing();
    }

    internal void WriteComment(Comment comment)
    {
        // Deleted comments are skipped unless the context is inside a frame.
        if (comment.IsDeleteRevision && !mContext.GetIsInFrame())
            return;

        string name = mIds.NextTextStyleName();
        // The parent style and the run-property owner are the comment's paragraph, while the run
        // properties are the comment's own.
        this.WriteStyleStart(name, StringTable.Get(1247207609), this.GetParentStyleName(comment.ParentParagraph));
        mAttributeEncoder.WriteRunProperties(comment.ParentParagraph, comment.GetRunPr());
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    internal void WriteFootnote(Footnote footnote)
    {
        this.WriteStyleStart(mIds.NextTextStyleName(), StringTable.Get(1247207609), this.GetParentStyleName(footnote));
        mAttributeEncoder.WriteRunProperties(footnote, footnote.GetRunPr());
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    internal void WriteStyle(Style style)
    {
        // Table styles are never written here, and styles whose identifier comes out empty are
        // skipped as well.
        if (style.Type == StyleType.Table)
            return;

        string styleName = DocumentCodeTables.StyleToIdentifier(style);
        if (!StringHelper.HasValue(styleName))
            return;

        this.WriteStyleStart(styleName, DocumentCodeTables.StyleTypeToCode(style.Type), this.GetParentStyleName(style));
        ParagraphFormat3 paraPr = style.GetParaPr();
        // The outline level is written one-based, as the enum's integer value plus one, so a value
        // of 0 becomes 1; body text writes no attribute.
        if (paraPr.GetOutlineLevel() != OutlineLevel.BodyText)
            mContext.GetContentWriter().WriteIntAttribute(StringTable.Get(1247333774), (int)paraPr.GetOutlineLevel() + 1);
        // Character styles carry run properties only.
        if (style.Type != StyleType.Character)
            mParagraphPropertyWriter.WriteParagraph(style, paraPr);
        mAttributeEncoder.WriteRunProperties(style, style.GetRunPr());
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    public void WriteParagraphProperties(Paragraph paragraph)
    {
        MarkupWriter writer = mContext.GetContentWriter();
        ParagraphFormat3 paraPr = paragraph.GetParaPr();
        string name = mIds.NextGraphicStyleName();
        // Writes a graphic style with a fixed parent and fixed attribute values. Only the
        // alignments, the two relative positions and the top-bottom wrap attribute depend on the
        // paragraph.
        this.WriteStyleStart(name, StringTable.Get(1247600415), StringTable.Get(1246813058));
        writer.StartElement(StringTable.Get(1247741515));
        writer.WriteAttribute(StringTable.Get(1247333740), StringTable.Get(1247103498));
        writer.WriteAttribute(StringTable.Get(1247741375), StringTable.Get(1247103498));
        writer.WriteAttribute(StringTable.Get(1247333714), StringTable.Get(1247103498));
        writer.WriteAttribute(StringTable.Get(1247333702), StringTable.Get(1247103498));
        writer.WriteAttribute(StringTable.Get(1247333679), StringTable.Get(1247103498));
        writer.WriteAttribute(StringTable.Get(1247333650), StringTable.Get(1247103498));
        writer.WriteAttribute(StringTable.Get(1247741028), DocumentCodeTables.HorizontalAlignmentToCode(paraPr.GetHorizontalAlignment()));
        writer.WriteAttribute(StringTable.Get(1247741065), DocumentCodeTables.RelativeHorizontalToCode(paraPr.GetRelativeHorizontalPosition()));
        writer.WriteAttribute(StringTable.Get(1247333636), DocumentCodeTables.VerticalAlignmentToCode(paraPr.GetVerticalAlignment()));
        writer.WriteAttribute(StringTable.Get(1247333603), DocumentCodeTables.RelativeVerticalToCode(paraPr.GetRelativeVerticalPosition()));
        writer.WriteAttribute(StringTable.Get(1247333578), StringTable.Get(1247031870));
        // This attribute appears only for top-and-bottom wrapping; every other wrap type omits it.
        if (paraPr.GetWrapType() == WrapType.TopBottom)
            writer.WriteAttribute(StringTable.Get(1247333559), StringTable.Get(1247103498));
        writer.WriteAttribute(StringTable.Get(1247333542), StringTable.Get(1247741538));
        writer.WriteAttribute(StringTable.Get(1247333513), StringTable.Get(1247031850));
        writer.WriteAttribute(StringTable.Get(1247333493), StringTable.Get(1247031850));
        writer.EndElement(StringTable.Get(1247741515));
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    private void WriteParagraphStyle(Paragraph paragraph)
    {
        if (this.IsDeletedCommentParagraph(paragraph))
            return;

        // BeginParagraph is called before the style name is taken and before GetParagraphCount is
        // read below.
        mIds.BeginParagraph();
        string name = mIds.NextParagraphStyleName();
        this.WriteStyleStart(name, StringTable.Get(1247021708), this.GetParentStyleName(paragraph));

        // The first paragraph of the first section forces a section marker even when no section
        // start is pending.
        bool isFirstParagraph = mIds.GetParagraphCount() == 1 && paragraph.ParentSection.IsFirstInDocument();
        // The marker is written right after the style start, so it lands on the style element
        // before the fill and paragraph children are opened.
        this.WriteSectionMarker(paragraph, isFirstParagraph, false);
        this.WriteFillProperties(paragraph.GetParagraphBreakRunPr());
        mParagraphPropertyWriter.WriteParagraph(paragraph, paragraph.GetParaPr());

        mAttributeEncoder.WriteRunProperties(paragraph, paragraph.GetParagraphBreakRunPr());
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    private bool IsDeletedCommentParagraph(Paragraph paragraph)
    {
        // Paragraphs of a deleted comment are skipped only when math suppression is on and the
        // context is outside a frame.
        if (!mContext.GetSuppressMath())
            return false;

        if (mContext.GetIsInFrame())
            return false;

        Comment comment = paragraph.ParentNode as Comment;
        return comment != null && comment.IsDeleteRevision;
    }

    internal void WriteSectionMarker(Paragraph paragraph, bool force, bool isLastParagraph)
    {
        // This counts as a size change only for a non-frame paragraph in a continuous section
        // whose page size differs from the previous section's.
        bool pageSizeChanged = paragraph != null &&
            paragraph.GetFramePr() == null &&
            paragraph.ParentSection.PageSetup.SectionStart == SectionStart.Continuous &&
            !OdtWriter.HasSamePageSize(paragraph.ParentSection, paragraph.ParentSection.PreviousSibling as Section);
        // Inside a frame nothing is written; otherwise a pending section start, force or a size
        // change is needed.
        if ((!mContext.GetIsSectionStart() && !force && !pageSizeChanged) || mContext.GetIsInFrame())
            return;

        string sectionName = GetSectionName(mContext, mContext.GetCurrentSection());
        // A null name occurs only for the first section in text mode. It is replaced by the fixed
        // default unless this is the last paragraph and not forced, in which case null is passed
        // on.
        if (sectionName == null && (!isLastParagraph || force))
            sectionName = StringTable.Get(1246813058);

        mContext.GetContentWriter().WriteAttribute(StringTable.Get(1247333458), sectionName);
        // Clearing the flag keeps the following paragraphs from repeating the marker.
        mContext.SetIsSectionStart(false);
    }

    internal static string GetSectionName(OdtWriter context, Section section)
    {
        // Sections after the first get a name formatted from their index; e.g. the third section
        // formats with 2.
        int sectionIndex = context.GetDocument().Sections.IndexOf(section);
        if (sectionIndex != 0)
            return string.Format(StringTable.Get(1247333437), sectionIndex);

        // The first section has no name in text mode and a fixed name otherwise.
        if (context.IsTextMode())
            return null;

        return StringTable.Get(1246813058);
    }

    internal void WriteParagraphWithFlags(Paragraph paragraph, bool inHeading, bool suppressed)
    {
        // The flags hold only for this call and are reset to false afterwards, not restored to
        // earlier values.
        mParagraphPropertyWriter.SetInHeading(inHeading);
        mParagraphPropertyWriter.SetSuppressed(suppressed);
        this.WriteParagraphStyle(paragraph);
        mParagraphPropertyWriter.SetInHeading(false);
        mParagraphPropertyWriter.SetSuppressed(false);
    }

    internal void WriteSection(Section section)
    {
        this.WriteStyleStart(mIds.NextSectionStyleName(), StringTable.Get(1247021916), null);
        // The section-name attribute is added only when the section starts a new page.
        if (OdtWriter.StartsNewPage(section))
        {
            string sectionName = GetSectionName(mContext, mContext.GetCurrentSection());
            mContext.GetContentWriter().WriteAttribute(StringTable.Get(1247333458), sectionName);
        }

        mColumnsWriter.WriteSection(section);
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    internal void WriteListLevel(ListLevel listLevel, List list, string name)
    {
        // List levels without run properties produce no style.
        if (!mAttributeEncoder.HasRunProperties((IItemStore)null, listLevel.GetRunPr()))
            return;

        Style style = mContext.GetDocument().Styles.FindStyle(list.GetStyleLink().GetName(), false);
        // Lists with no linked style, or with the no-list style, get an empty parent name rather
        // than null.
        string parentStyleName = IsNoListStyle(style) ? string.Empty : DocumentCodeTables.StyleToIdentifier(style);
        this.WriteStyleStart(name, StringTable.Get(1247207609), parentStyleName);
        mAttributeEncoder.WriteRunProperties(false);
        mContext.GetContentWriter().EndElement(StringTable.Get(1247333815));
    }

    private static bool IsNoListStyle(Style style)
    {
        return style == null || style.StyleIdentifier == StyleIdentifier.NoList;
    }

    /// <summary>
    /// Leaves the style element open; each caller adds content and closes it with EndElement.
    /// </summary>
    private void WriteStyleStart(string name, string family, string parentStyleName)
    {
        MarkupWriter writer = mContext.GetContentWriter();
        writer.StartElement(StringTable.Get(1247333815));
        writer.WriteNameAttribute(this.GetUniqueStyleName(name));
        writer.WriteAttribute(StringTable.Get(1247333409), family);
        writer.WriteAttribute(StringTable.Get(1247333398), WordValueConverter.EscapeInvalidNameChars(parentStyleName));
    }

    private string GetUniqueStyleName(string name)
    {
        string uniqueName = name;
        // In text mode names are returned unchanged and are not registered.
        if (mContext.IsTextMode())
            return uniqueName;

        NodeList2<string> usedNames = mContext.GetNameRegistry();
        int seq = 0;
        // Suffixes always apply to the original name: if it is taken, the format is tried with 0,
        // then 1, and so on until an unused name is found.
        while (usedNames.Contains(uniqueName))
            uniqueName = string.Format(StringTable.Get(1247108812), name, seq++);

        // The chosen name is appended to the registry so that later styles avoid it.
        usedNames.Insert(usedNames.GetCount(), uniqueName);
        return uniqueName;
    }

    internal void WriteSimpleElement(string name, string family)
    {
        this.WriteStyleStart(name, family, null);
    }

    internal void WriteTextNode(string family)
    {
        // Opens an element with a family attribute and leaves it open for the caller to close.
        mContext.GetContentWriter().StartElement(StringTable.Get(1247331312));
        mContext.GetContentWriter().WriteAttribute(StringTable.Get(1247333409), family);
    }

    private string GetParentStyleName(IItemStore item)
    {
        Style style = this.ResolveStyle(item);
        if (style == null)
            return null;

        // Non-style items return their resolved style's identifier; a style returns its base
        // style's identifier, or null when it has no base.
        if (!(item is Style))
            return DocumentCodeTables.StyleToIdentifier(style);

        Style baseStyle = style.Styles.FindStyle(style.GetBaseStyleName(), false);
        if (baseStyle == null)
            return null;

        return DocumentCodeTables.StyleToIdentifier(baseStyle);
    }

    internal void WriteFieldInstructions(string instructions)
    {
        // Empty or missing instructions write nothing.
        if (!StringHelper.HasValue(instructions))
            return;

        MarkupWriter writer = mContext.GetContentWriter();
        writer.StartElement(StringTable.Get(1247331294));
        writer.WriteNameAttribute(mIds.NextFieldName());
        // Two extra attributes are written only when HasNormalStyleMarker holds.
        if (this.HasNormalStyleMarker())
        {
            writer.WriteAttribute(StringTable.Get(1247331270), StringTable.Get(1247031850));
            writer.WriteAttribute(StringTable.Get(1247331233), StringTable.Get(1247568146));
        }

        // Every regex match, not only the first, writes its own switch elements into the same
        // field element.
        foreach (Match match in gFieldSwitchRegex.Matches(instructions))
            this.WriteFieldSwitches(match);

        writer.EndElement(StringTable.Get(1247331294));
    }

    private void WriteFieldSwitches(Match match)
    {
        // Switch elements are written in this fixed group order, with groups 9 and 10 last,
        // followed by the group 1 element and the bookmark.
        this.WriteSwitchGroup2(match);
        this.WriteSwitchGroups3To4(match);
        this.WriteSwitchGroups5To8(match);
        this.WriteSwitchGroups11To12(match);
        this.WriteSwitchGroups13To16(match);
        this.WriteSwitchGroups17To18(match);
        this.WriteSwitchGroups19To20(match);
        this.WriteSwitchGroups9To10(match);
        if (StringHelper.HasValue(match.Groups[1].Value))
            mContext.GetContentWriter().WriteEmptyElement(StringTable.Get(1247331214));

        // Groups 21 and 22 are concatenated and then unescaped; an empty result writes no bookmark
        // element.
        string bookmark = Unescape(match.Groups[21].Value + match.Groups[22].Value);
        if (StringHelper.HasValue(bookmark))
            mContext.GetContentWriter().WriteElementString(StringTable.Get(1247331187), bookmark);
    }

    private static string Unescape(string value)
    {
        // A value of at least two characters wrapped in single quotes loses both quotes and has
        // the table string replaced; e.g. 'abc' becomes abc.
        if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
            return value.Substring(1, value.Length - 2).Replace(StringTable.Get(1247747506), StringTable.Get(1247082951));

        StringBuilder builder = new StringBuilder(value.Length);
        bool escaped = false;
        // Otherwise each backslash is dropped and the character after it is kept literally: a\\b
        // becomes a\b, a\'b becomes a'b, and a trailing lone backslash disappears.
        foreach (char c in value)
        {
            if (!escaped && c == '\\')
                escaped = true;
            else
            {
                builder.Append(c);
                escaped = false;
            }
        }

        return builder.ToString();
    }

    private bool HasNormalStyleMarker()
    {
        PropertyBag4 runPr = mContext.GetDocument().Styles[StyleIdentifier.Normal].GetRunPr();
        // Any one of the three run values equal to 127 is enough.
        return runPr.Indent1() == 127 || runPr.Width() == 127 || runPr.Indent2() == 127;
    }

    private void WriteSwitchGroup2(Match match)
    {
        if (StringHelper.HasValue(match.Groups[2].Value))
            mContext.GetContentWriter().WriteEmptyElement(StringTable.Get(1247331169));
    }

    private void WriteSwitchGroups3To4(Match match)
    {
        this.WriteSwitch(StringTable.Get(1247331152), StringHelper.HasValue(match.Groups[4].Value), StringHelper.HasValue(match.Groups[3].Value));
    }

    private void WriteSwitchGroups5To8(Match match)
    {
        GroupCollection groups = match.Groups;
        // The value comes from group 8 or 6, the flag from 7 or 5, and the extra attribute from 6
        // or 5; e.g. a match with only group 5 writes the element with both flag and extra
        // attributes.
        this.WriteSwitch(StringTable.Get(1247331142),
            StringHelper.HasValue(groups[8].Value) || StringHelper.HasValue(groups[6].Value),
            StringHelper.HasValue(groups[7].Value) || StringHelper.HasValue(groups[5].Value),
            StringHelper.HasValue(groups[6].Value) || StringHelper.HasValue(groups[5].Value));
    }

    private void WriteSwitchGroups11To12(Match match)
    {
        this.WriteSwitch(StringTable.Get(1247331115), StringHelper.HasValue(match.Groups[12].Value), StringHelper.HasValue(match.Groups[11].Value));
    }

    private void WriteSwitchGroups9To10(Match match)
    {
        this.WriteSwitch(StringTable.Get(1247331098), StringHelper.HasValue(match.Groups[10].Value), StringHelper.HasValue(match.Groups[9].Value));
    }

    private void WriteSwitchGroups13To16(Match match)
    {
        GroupCollection groups = match.Groups;
        // Groups 14 and 16 both count as the value, and groups 13 and 15 both count as the flag.
        this.WriteSwitch(StringTable.Get(1247331073),
            StringHelper.HasValue(groups[14].Value) || StringHelper.HasValue(groups[16].Value),
            StringHelper.HasValue(groups[13].Value) || StringHelper.HasValue(groups[15].Value));
    }

    private void WriteSwitchGroups17To18(Match match)
    {
        this.WriteSwitch(StringTable.Get(1247331062), StringHelper.HasValue(match.Groups[18].Value), StringHelper.HasValue(match.Groups[17].Value));
    }

    private void WriteSwitchGroups19To20(Match match)
    {
        this.WriteSwitch(StringTable.Get(1247331033), StringHelper.HasValue(match.Groups[20].Value), StringHelper.HasValue(match.Groups[19].Value));
    }

    private void WriteSwitch(string element, bool hasValue, bool hasFlag)
    {
        this.WriteSwitch(element, hasValue, hasFlag, false);
    }

    private void WriteSwitch(string element, bool hasValue, bool hasFlag, bool hasExtra)
    {
        // Nothing is written when both are false; a value alone writes a bare element, while the
        // flag and extra add attributes.
        if (!hasValue && !hasFlag)
            return;

        MarkupWriter writer = mContext.GetContentWriter();
        writer.StartElement(element);
        if (hasFlag)
            writer.WriteAttribute(StringTable.Get(1247331020), StringTable.Get(1247194420));
        if (hasExtra)
            writer.WriteAttribute(StringTable.Get(1247330993), StringTable.Get(1247031850));
        writer.EndElement(element);
    }

    private void WriteFillProperties(PropertyBag4 runPr)
    {
        // The fill is read from key 830 of the paragraph-break run properties; when none is set,
        // no element is written.
        FillFormat2 fill = (FillFormat2)runPr[830];
        if (fill == null)
            return;

        mContext.GetContentWriter().StartElement(StringTable.Get(1247330980));
        mContext.GetContentWriter().WriteAttribute(StringTable.Get(1247741375), DocumentCodeTables.JurToCode(fill.FillKind()));
        mContext.GetContentWriter().WriteAttribute(StringTable.Get(1247330949), WordValueConverter.FormatColorValue(fill.ForeColor().GetOpaque()));
        // Opacity 1 writes no attribute; otherwise 1 - opacity passes through ToFixed and is
        // written, e.g. opacity 0.25 gives 0.75.
        if (!MathUtil.AreEqual(fill.Opacity(), 1d))
            mContext.GetContentWriter().WriteAttribute(StringTable.Get(1247330927), WordValueConverter.FormatFractionValue(UnitConverter4.ToFixed(1d - fill.Opacity())));
        mContext.GetContentWriter().EndElement(StringTable.Get(1247330980));
    }
}
