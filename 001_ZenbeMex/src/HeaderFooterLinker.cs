/// <summary>
/// Collects a run of sections' nodes in output order: headers, then bodies, then footers.
/// CollectSectionNodes groups each section with any following Continuous or NewColumn sections. It
/// processes first, even and primary headers, then the footers in reverse order, and handles first
/// and even only when those options are on. In MultipleWorksheets mode it stops after one group.
/// ProcessHeaderFooter fills a fresh six-slot ColumnInfo array indexed by type: missing or linked
/// entries reuse the prior call's slot, empty ones get a default, and others are measured and added
/// only when Measure returns false. When there is no prior array, linked entries get the default.
/// </summary>
sealed internal class HeaderFooterLinker
{
    private ColumnInfo[] states;

    private readonly LayoutMetrics metrics;

    private readonly FontMeasurer fontMeasurer;

    private RunFormat2 runFormat;

    internal HeaderFooterLinker(LayoutMetrics metrics, FontMeasurer fontMeasurer)
    {
        this.metrics = metrics;
        this.fontMeasurer = fontMeasurer;
    }

    internal System.Collections.Generic.List<ZenbeMex.Node> CollectSectionNodes(ZenbeMex.Section section, ZenbeMex.Saving.XlsxSectionMode mode, RunFormat2 format)
    {
        runFormat = format;
        ColumnInfo[] previousStates = this.GetStates();
        this.SetStates(new ColumnInfo[6]);
        System.Collections.Generic.List<ZenbeMex.Node> headerNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
        ZenbeMex.HeaderFooterCollection headersFooters;
        System.Collections.Generic.List<ZenbeMex.Node> footerNodes;
        System.Collections.Generic.List<ZenbeMex.Node> bodyNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
        footerNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
        bool oddAndEvenPages = section.Document.fdfb().cwji;
        while (section != null)
        {
            headersFooters = section.HeadersFooters;
            bool differentFirstPage = section.fimt().enib();
            if (differentFirstPage)
            {
                this.ProcessHeaderFooter(headersFooters, ZenbeMex.HeaderFooterType.HeaderFirst, previousStates, headerNodes);
            }

            if (oddAndEvenPages)
            {
                this.ProcessHeaderFooter(headersFooters, ZenbeMex.HeaderFooterType.HeaderEven, previousStates, headerNodes);
            }

            this.ProcessHeaderFooter(headersFooters, ZenbeMex.HeaderFooterType.HeaderPrimary, previousStates, headerNodes);
            bodyNodes.Add(section.Body);
            section = (ZenbeMex.Section)section.NextSibling;
            for (; section != null && (section.PageSetup.SectionStart == ZenbeMex.SectionStart.Continuous || section.PageSetup.SectionStart == ZenbeMex.SectionStart.NewColumn); section = (ZenbeMex.Section)section.NextSibling)
            {
                bodyNodes.Add(section.Body);
            }

            this.ProcessHeaderFooter(headersFooters, ZenbeMex.HeaderFooterType.FooterPrimary, previousStates, footerNodes);
            if (oddAndEvenPages)
            {
                this.ProcessHeaderFooter(headersFooters, ZenbeMex.HeaderFooterType.FooterEven, previousStates, footerNodes);
            }

            if (differentFirstPage)
            {
                this.ProcessHeaderFooter(headersFooters, ZenbeMex.HeaderFooterType.FooterFirst, previousStates, footerNodes);
            }

            if (mode == ZenbeMex.Saving.XlsxSectionMode.MultipleWorksheets)
            {
                break;
            }

            previousStates = this.GetStates();
        }

        headerNodes.AddRange(bodyNodes);
        headerNodes.AddRange(footerNodes);
        return headerNodes;
    }

    private void ProcessHeaderFooter(ZenbeMex.HeaderFooterCollection headersFooters, ZenbeMex.HeaderFooterType type, ColumnInfo[] previousStates, System.Collections.Generic.List<ZenbeMex.Node> target)
    {
        ZenbeMex.HeaderFooter headerFooter = headersFooters[type];
        int index = (int)type;
        if (headerFooter == null || headerFooter.IsLinkedToPrevious)
        {
            if (previousStates != null)
            {
                ColumnInfo previous = previousStates[index];
                this.GetStates()[index] = previous;
                if (previous != null && !previous.bqhp() && previous.bqhr() != null)
                {
                    target.Add(previous.bqhr());
                }

                return;
            }
        }
        else if (!IsEmpty(headerFooter))
        {
            HeaderFooterVisitor visitor = new HeaderFooterVisitor(headerFooter, runFormat, metrics, fontMeasurer);
            bool fits = visitor.Measure();
            this.GetStates()[index] = new ColumnInfo(fits, visitor.ckaf(), headerFooter);
            if (!fits)
            {
                target.Add(headerFooter);
            }

            return;
        }

        this.GetStates()[index] = new ColumnInfo(true, HeaderFooterResult.ehgz(), headerFooter);
    }

    private static bool IsEmpty(ZenbeMex.HeaderFooter headerFooter)
    {
        ZenbeMex.Node node = headerFooter.fcvb();
        if (node == null)
        {
            return true;
        }

        return node.NodeType == ZenbeMex.NodeType.Paragraph && node == headerFooter.fcvc() && !HasChildNodes((ZenbeMex.Paragraph)node);
    }

    private static bool HasChildNodes(ZenbeMex.Paragraph paragraph)
    {
        return paragraph.fcvb() != null;
    }

    internal ColumnInfo[] GetStates()
    {
        return states;
    }

    private void SetStates(ColumnInfo[] value)
    {
        states = value;
    }
}
