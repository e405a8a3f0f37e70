/*
 * Collects, for a run of sections, the header and footer nodes to emit around the section bodies,
 * and resolves headers and footers linked to a previous one. CollectNodes walks the sections in
 * groups: a section plus any following continuous or new-column sections. For each type,
 * AddHeaderFooter records a LinkedHeaderFooter in the shared links array for later groups and
 * later calls to reuse. The result lists all headers first, then all bodies, then all footers.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class HeaderFooterLinker2
{
    /// <summary>
    /// Has six slots indexed by the integer value of HeaderFooterType, and is replaced with a new
    /// array at the start of each CollectNodes call.
    /// </summary>
    private LinkedHeaderFooter[] links;
    private readonly LineLayout lineLayout;
    private readonly TextMeasurer textMeasurer;
    private FontKey fontKey;

    internal HeaderFooterLinker2(LineLayout lineLayout, TextMeasurer textMeasurer)
    {
        this.lineLayout = lineLayout;
        this.textMeasurer = textMeasurer;
    }

    internal List<Node> CollectNodes(Section section, XlsxSectionMode sectionMode, FontKey fontKey)
    {
        this.fontKey = fontKey;
        // Links left by the previous call act as predecessors for the first group. On the first
        // call this is null, so missing or linked entries become empty links.
        LinkedHeaderFooter[] previousLinks = GetLinks();
        SetLinks(new LinkedHeaderFooter[6]);

        List<Node> nodes = new List<Node>();
        List<Node> bodies = new List<Node>();
        List<Node> footers = new List<Node>();
        bool evenAndOddHeaders = section.Document.GetDocumentSettings().EvenAndOddHeaders;

        while (section != null)
        {
            HeaderFooterCollection headersFooters = section.HeadersFooters;
            bool differentFirstPage = section.GetSectionProperties().HasTitlePage();

            if (differentFirstPage)
                AddHeaderFooter(headersFooters, HeaderFooterType.HeaderFirst, previousLinks, nodes);
            if (evenAndOddHeaders)
                AddHeaderFooter(headersFooters, HeaderFooterType.HeaderEven, previousLinks, nodes);
            AddHeaderFooter(headersFooters, HeaderFooterType.HeaderPrimary, previousLinks, nodes);

            bodies.Add(section.Body);
            section = (Section)section.NextSibling;
            // Continuous and new-column sections join the current group's bodies and share its
            // headers and footers.
            for (; section != null && (section.PageSetup.SectionStart == SectionStart.Continuous || section.PageSetup.SectionStart == SectionStart.NewColumn); section = (Section)section.NextSibling)
                bodies.Add(section.Body);

            AddHeaderFooter(headersFooters, HeaderFooterType.FooterPrimary, previousLinks, footers);
            if (evenAndOddHeaders)
                AddHeaderFooter(headersFooters, HeaderFooterType.FooterEven, previousLinks, footers);
            if (differentFirstPage)
                AddHeaderFooter(headersFooters, HeaderFooterType.FooterFirst, previousLinks, footers);

            // In MultipleWorksheets mode, only the first group is collected.
            if (sectionMode == XlsxSectionMode.MultipleWorksheets)
                break;

            // From here on, previousLinks is the links array itself, so a linked entry keeps
            // whatever an earlier group stored in that slot.
            previousLinks = GetLinks();
        }

        nodes.AddRange(bodies);
        nodes.AddRange(footers);
        return nodes;
    }

    private void AddHeaderFooter(HeaderFooterCollection headersFooters, HeaderFooterType type, LinkedHeaderFooter[] previousLinks, List<Node> nodes)
    {
        HeaderFooter headerFooter = headersFooters[type];
        int index = (int)type;

        // A missing or linked entry reuses the predecessor's link and emits its node only when
        // that link is non-empty. Without predecessors, it falls through to the empty link below.
        if (headerFooter == null || headerFooter.IsLinkedToPrevious)
        {
            if (previousLinks != null)
            {
                LinkedHeaderFooter previous = previousLinks[index];
                GetLinks()[index] = previous;
                if (previous != null && !previous.IsEmpty() && previous.GetHeaderFooter() != null)
                    nodes.Add(previous.GetHeaderFooter());
                return;
            }
        }
        else if (!IsBlank(headerFooter))
        {
            // A non-blank entry is measured by a HeaderFooterWriter; if the writer reports it
            // empty, it is still recorded but not emitted.
            HeaderFooterWriter writer = new HeaderFooterWriter(headerFooter, fontKey, lineLayout, textMeasurer);
            bool isEmpty = writer.IsEmpty();
            GetLinks()[index] = new LinkedHeaderFooter(isEmpty, writer.GetKey(), headerFooter);
            if (!isEmpty)
                nodes.Add(headerFooter);
            return;
        }

        GetLinks()[index] = new LinkedHeaderFooter(true, ShapeKey.GetEmpty(), headerFooter);
    }

    /// <summary>
    /// Blank means either no children at all or a single paragraph that has no children.
    /// </summary>
    private static bool IsBlank(HeaderFooter headerFooter)
    {
        Node firstChild = headerFooter.GetFirstChild();
        if (firstChild == null)
            return true;

        return firstChild.NodeType == NodeType.Paragraph && firstChild == headerFooter.GetLastChild() && !HasContent((Paragraph)firstChild);
    }

    private static bool HasContent(Paragraph paragraph)
    {
        return paragraph.GetFirstChild() != null;
    }

    internal LinkedHeaderFooter[] GetLinks()
    {
        return links;
    }

    private void SetLinks(LinkedHeaderFooter[] value)
    {
        links = value;
    }
}
