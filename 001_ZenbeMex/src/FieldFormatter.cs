/*
 * Imports the child elements of a body-like element into the document, keeping the current section
 * in step with master pages and page layouts. For each child, ImportChildren records its
 * page-break attribute, resolves the current master page and calls EnsureSection. EnsureSection
 * may create a new section and return its body. The child is then dispatched by ImportElement to
 * the matching reader. The ImportContext carries the shared state: master page names, pending page
 * and column breaks, pending paragraphs and the automatic-styles flag. Elements that no branch
 * consumes are skipped, so the reader always advances.
 */
using System;
using ZenbeMex;

/// <summary>
/// Imports body content element by element and keeps the current section in step with the page layout.
/// </summary>
internal static partial class FieldFormatter
{
    /// <summary>
    /// node may be replaced on each pass, so later children land in the body of any section started
    /// for an earlier child.
    /// </summary>
    internal static void ImportChildren(ImportContext context, string elementName, CompositeNode node)
    {
        TokenReader3 reader = context.GetReader();
        while (reader.ReadToNextChild(elementName))
        {
            // Must run before EnsureSection, because StartsNewPage reads HasPageBreakBefore to
            // decide whether a new section begins.
            context.SetPageBreakBefore(FieldHelper.ParseBool(reader.GetAttribute(StringTable.Get(1247753090), StringTable.Get(1246813058))));
            FieldCode2 masterPage = GetCurrentMasterPage(context);
            node = EnsureSection(context, masterPage, node);
            if (!ImportElement(context, node, masterPage, elementName))
                reader.Skip();
        }
    }

    /// <summary>
    /// Returns true when the element was consumed. False tells ImportChildren to skip it. Common
    /// elements are tried first, then field elements, then the named element kinds.
    /// </summary>
    internal static bool ImportElement(ImportContext context, CompositeNode parent,
        FieldCode2 masterPage, string elementName)
    {
        string name = context.GetReader().GetLocalName();
        if (ImportContext.HandleCommonElement(context, parent, (RunFormat)null, (Style)null, elementName))
            return true;
        if (FieldHelper.IsFieldElement(name))
            return FieldCodeImporter.ProcessField(context, parent, masterPage, elementName);

        if (name == "h" || name == "p")
        {
            RtfParagraphReader.ImportParagraphContent(context, name, parent);
            return true;
        }
        if (name == StringTable.Get(1247038764))
        {
            ListReader.ReadList(context, parent, (ListInfo)null);
            return true;
        }
        if (name == StringTable.Get(1247037764))
        {
            TableReader.ReadTable(context, parent);
            return true;
        }
        if (name == StringTable.Get(1247345519))
        {
            ImportNestedContainer(context, parent);
            return true;
        }
        if (name == StringTable.Get(1247021916))
        {
            SectionReader.ReadSection(context, masterPage, parent, elementName);
            return true;
        }
        if (name == StringTable.Get(1247010215))
        {
            InlineContainerReader.Read(context, parent, (RunFormat)null, (Style)null);
            return true;
        }
        if (name == StringTable.Get(1247345647))
        {
            ChangeTrackingReader.ReadChanges(context);
            return true;
        }
        // This variant creates a Paragraph and appends it to parent before reading it. The next
        // variant reads with no parent given.
        if (name == StringTable.Get(1247345617))
        {
            Paragraph paragraph = new Paragraph(context.GetDocument());
            parent.AppendChild(paragraph);
            ParagraphReader.ReadParagraph(context, paragraph);
            return true;
        }
        if (name == StringTable.Get(1247345612))
        {
            ParagraphReader.ReadParagraph(context);
            return true;
        }
        if (name == StringTable.Get(1247345574))
        {
            ParagraphReader.ReadParagraphGroup(context);
            return true;
        }
        if (name == StringTable.Get(1247755467))
        {
            IndexReader.Read(context);
            return true;
        }
        // These element kinds are not imported. The data-loss warning is raised and false makes
        // the caller skip them.
        if (IsOneOf(name, 1247755370, 1247753199, 1247341888, 1247755344, 1247344955, 1247753210,
            1247786753, 1247338264, 1247755452, 1247755417, 1247755398, 1247337887, 1247755322,
            1247755298, 1247336901, 1247755274, 1247336917, 1247753159, 1247753130, 1247337859))
        {
            context.Warn(WarningType.DataLoss, true, elementName);
            return false;
        }
        return false;
    }

    /// <summary>
    /// Compares name against each looked-up string in turn, stopping at the first match. With no
    /// keys the result is false.
    /// </summary>
    private static bool IsOneOf(string name, params int[] keys)
    {
        foreach (int key in keys)
        {
            if (name == StringTable.Get(key))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Warns once per attribute: listed attributes as major formatting loss, any other one as a
    /// generic warning naming it. Then the container's children go through ImportChildren, so
    /// nested content follows the same section rules.
    /// </summary>
    private static void ImportNestedContainer(ImportContext context, CompositeNode node)
    {
        TokenReader3 reader = context.GetReader();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetLocalName();
            if (IsOneOf(name, 1247144043, 1247338855, 1247338839, 1247338810, 1247753090, 1247139446))
            {
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable.Get(1247337846));
            }
            else
            {
                context.Warn(StringTable.Get(1247337846), reader.GetLocalName());
            }
        }
        ImportChildren(context, StringTable.Get(1247345519), node);
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so lastNode is kept when KeepsCurrentNode says so, or when
    /// it already is the master page's section body. Otherwise a section is fetched or created. Its
    /// pending breaks are cleared because this section start consumes them. Pending paragraphs are
    /// moved into its body unless they are already there.
    /// </summary>
    internal static CompositeNode EnsureSection(ImportContext context, FieldCode2 masterPage,
        CompositeNode lastNode)
    {
        if (KeepsCurrentNode(context, lastNode) || lastNode != null
            && lastNode == masterPage.GetSection().Body)
            return lastNode;
        Section section = GetOrCreateSection(context, masterPage, lastNode);
        CopyPreviousPageSetup(context.GetDocument());
        context.SetPendingPageBreak(false);
        context.SetPendingColumnBreak(false);
        foreach (Paragraph paragraph in context.GetPendingParagraphs())
            if (paragraph.ParentNode != section.Body)
                section.Body.AppendChild(paragraph);
        return section.Body;
    }

    /// <summary>
    /// False only for a section-content element whose current node is null or a Body. Only in that
    /// case must EnsureSection look for a section.
    /// </summary>
    private static bool KeepsCurrentNode(ImportContext context, CompositeNode curNode)
    {
        if (!IsSectionContentElement(context))
            return true;
        if (curNode == null)
            return false;
        if (curNode is Body)
            return false;
        return true;
    }

    /// <summary>
    /// pageChanged is computed first because it feeds StartsNewPage. When the master page style is
    /// SectionHeaders the section is returned before the previous master page name and
    /// automatic-styles flag are updated. Otherwise the style's name, or the fallback string when
    /// there is no style, becomes the previous name.
    /// </summary>
    private static Section GetOrCreateSection(ImportContext context, FieldCode2 masterPage, CompositeNode curNode)
    {
        Section section = context.GetDocument().LastSection;
        RangeBase masterStyle;
        bool pageChanged = IsMasterPageChanged(context, masterPage);
        bool newPage = StartsNewPage(context, pageChanged);
        if (ShouldStartSection(context, curNode, newPage))
        {
            section = context.GetPendingSections().Count == 0 ?
                CreateSection(context, masterPage, newPage, section) : CreateSectionFromMasterPage(context, masterPage);
            section.GetSectionProperties().SetSectionStart(IsNewPageSection(context, pageChanged) ?
                SectionStart.NewPage : SectionStart.Continuous);
            ApplyHeaderFooterDistances(context, masterPage, section);
            StyleEntry style = context.GetStyles()[context.GetMasterPageName(), (string)null, context.IsInAutomaticStyles(), true];

            if (style is SectionHeaders)
                return section;

            masterStyle = (RangeBase)style;
            context.SetPreviousMasterPageName(masterStyle != null ? masterStyle.GetName() : StringTable.Get(1246813058));
            context.SetInAutomaticStyles(context.GetMasterPageName() != StringTable.Get(1246813058)
                                         && masterStyle is SectionControl
                                         && TextUtilities.HasContent(masterStyle.GetName()));
        }
        return section;
    }

    /// <summary>
    /// Uses non-short-circuit |. For example, a null node, no pending sections and no new page
    /// still gives true, so the first content gets a section.
    /// </summary>
    private static bool ShouldStartSection(ImportContext context, CompositeNode curNode, bool startNewSection)
    {
        bool sectionIsEmpty = curNode == null && context.GetPendingSections().Count == 0;
        return startNewSection | sectionIsEmpty;
    }

    /// <summary>
    /// A page change yields NewPage only if there is no previous section info, the previous section
    /// needs a break, or the first section's body already has a direct child. Otherwise the section
    /// starts Continuous.
    /// </summary>
    private static bool IsNewPageSection(ImportContext context, bool pageChanged)
    {
        return pageChanged && (context.GetPreviousSectionInfo() == null
            || context.GetPreviousSectionInfo().IsBreakRequired()
            || context.GetDocument().FirstSection.Body.GetChildNodes(NodeType.Any, false).Count != 0);
    }

    /// <summary>
    /// When no new section is wanted, the last section is reused. An empty document always makes
    /// StartsNewPage true, so this path never reuses a missing section.
    /// </summary>
    private static Section CreateSection(ImportContext context, FieldCode2 masterPage, bool shouldStartSection, Section extra)
    {
        if (!shouldStartSection)
            return extra;

        Section section = SectionReader.CreateSection(masterPage);
        context.GetDocument().Sections.Add(section);
        return section;
    }

    /// <summary>
    /// True for an explicit page break before the element, a pending page break, a master page
    /// change, or a document with no sections yet.
    /// </summary>
    private static bool StartsNewPage(ImportContext context, bool pageChanged)
    {
        return (context.HasPageBreakBefore() || context.HasPendingPageBreak()) | pageChanged || context.GetDocument().Sections.Count == 0;
    }

    /// <summary>
    /// Only continuous sections with a predecessor are affected. They take the previous section's
    /// page size and all four margins, so they match the page they continue. Count above 1
    /// guarantees the previous section exists.
    /// </summary>
    private static void CopyPreviousPageSetup(Document doc)
    {
        PageSetup pageSetup = doc.LastSection.PageSetup;

        if (pageSetup.SectionStart != SectionStart.Continuous ||
            doc.Sections.Count <= 1) return;

        PageSetup prevSectionPageSetup = ((Section)doc.LastSection.GetPreviousSibling(NodeType.Section)).PageSetup;

        pageSetup.PageWidth = prevSectionPageSetup.PageWidth;
        pageSetup.PageHeight = prevSectionPageSetup.PageHeight;
        pageSetup.TopMargin = prevSectionPageSetup.TopMargin;
        pageSetup.BottomMargin = prevSectionPageSetup.BottomMargin;
        pageSetup.LeftMargin = prevSectionPageSetup.LeftMargin;
        pageSetup.RightMargin = prevSectionPageSetup.RightMargin;
    }

    /// <summary>
    /// The previous page is looked up by its stored name, falling back to the default page. Without
    /// a master style for the current name the result is false. Otherwise any of these counts as a
    /// change: a changed name, the layout-changed flag, a section properties object other than the
    /// previous one (compared by reference), or a SectionControl with a break before.
    /// </summary>
    private static bool IsMasterPageChanged(ImportContext context, FieldCode2 masterPage)
    {
        FieldCode2 previousPage = null;
        string prevPageName = context.GetPreviousMasterPageName();
        StyleEntry style = context.GetStyles()[context.GetMasterPageName(), (string)null, context.IsInAutomaticStyles(), true];
        if (!(style is SectionHeaders))
            previousPage = FindMasterPage(context.GetMasterPages(), prevPageName);
        if (!HasMasterStyle(context, style))
            return false;
        BorderKeys curProperties = masterPage.GetSection().GetSectionProperties();
        BorderKeys prevProperties = previousPage != null ? previousPage.GetSection().GetSectionProperties() : null;
        return IsPageNameChanged(masterPage, prevPageName) ||
            context.IsPageLayoutChanged() ||
            prevProperties != null && !ReferenceEquals(curProperties, prevProperties) ||
            style is SectionControl control && control.HasBreakBefore();
    }

    /// <summary>
    /// A null previous name means no page was seen yet. Previous "A" with current "B" is a change;
    /// previous null never is.
    /// </summary>
    private static bool IsPageNameChanged(FieldCode2 masterPage, string prevPageName)
    {
        return masterPage.GetName() != prevPageName && prevPageName != null;
    }

    private static bool HasMasterStyle(ImportContext context, StyleEntry style)
    {
        if (style == null || style is SectionHeaders)
            return false;

        return context.GetMasterPages()[((RangeBase)style).GetName()] != null;
    }

    private static bool IsSectionContentElement(ImportContext context)
    {
        TokenReader3 reader = context.GetReader();
        if (FieldHelper.IsFieldElement(reader.GetLocalName()))
            return true;

        string name = reader.GetLocalName();
        if (name == "a")
            return reader.GetNamespaceUri() == StringTable.Get(1247745359);
        if (name == "g" || name == "h" || name == "p")
            return true;
        return IsOneOf(name, 1247771708, 1247346044, 1247346057, 1247345574, 1247263810, 1247208258,
            1247105220, 1247038764, 1247257198, 1247345617, 1247139200, 1247346122, 1247618107,
            1247346093, 1247037764, 1247345612);
    }

    /// <summary>
    /// Header and footer distances always start equal to the top and bottom margins. With a
    /// SectionHeaders layout, each margin becomes distance plus minimum height (0 when auto height)
    /// plus spacing. For example, header distance 72, minimum height 36 and spacing 10 give a top
    /// margin of 118; with auto height it is 82.
    /// </summary>
    private static void ApplyHeaderFooterDistances(ImportContext context, FieldCode2 masterPage, Section section)
    {
        SectionHeaders headers = context.GetStyles()[masterPage.GetPageLayoutName(), (string)null, context.IsInAutomaticStyles(), true] as SectionHeaders;
        PageSetup pageSetup = section.PageSetup;
        pageSetup.HeaderDistance = pageSetup.TopMargin;
        pageSetup.FooterDistance = pageSetup.BottomMargin;
        if (headers == null)
            return;

        HeaderStory header = headers.GetHeader();
        if (header != null)
        {
            section.GetSectionProperties().SetTopMargin(section.GetSectionProperties().GetHeaderDistance()
                + (header.IsAutoHeight() ? 0 : header.GetMinHeight()) + header.GetSpacing());
        }
        HeaderStory footer = headers.GetFooter();
        if (footer != null)
        {
            section.GetSectionProperties().SetBottomMargin(section.GetSectionProperties().GetFooterDistance()
                + (footer.IsAutoHeight() ? 0 : footer.GetMinHeight()) + footer.GetSpacing());
        }
    }

    /// <summary>
    /// A SectionHeaders style maps straight to the default master page. Otherwise the style's name
    /// is used, or the previous master page name when no style is found.
    /// </summary>
    internal static FieldCode2 GetCurrentMasterPage(ImportContext context)
    {
        StyleEntry style = context.GetStyles()[context.GetMasterPageName(), (string)null, context.IsInAutomaticStyles(), true];
        if (!(style is SectionHeaders))
        {
            RangeBase masterStyle = (RangeBase)style;
            string pageName = masterStyle != null ? masterStyle.GetName() : context.GetPreviousMasterPageName();
            return FindMasterPage(context.GetMasterPages(), pageName);
        }
        return context.GetMasterPages().GetDefault();
    }

    /// <summary>
    /// An unknown or null-mapped name falls back to the collection's default page.
    /// </summary>
    internal static FieldCode2 FindMasterPage(MasterPageCollection masterPages, string pageName)
    {
        return masterPages[pageName] ?? masterPages.GetDefault();
    }
}
