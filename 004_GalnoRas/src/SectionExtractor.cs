/*
 * Copies the sections that fall in a page range of a laid-out document into a new document built
 * from a clone of the source.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Tables;

internal sealed class SectionExtractor
{
    private readonly NodePageIndex pageIndex;

    public SectionExtractor(ZenbeMex.Layout.LayoutCollector layoutCollector)
    {
        // VisitDocument runs once here, so each later CloneSections call works from the same
        // index.
        pageIndex = new NodePageIndex(layoutCollector);
        pageIndex.VisitDocument();
    }

    public Document CloneSections(int startPage, int endPage)
    {
        Document document = (Document)GetSourceDocument().Clone(false);
        // Each section found in pages startPage to endPage is imported with its source formatting
        // and appended in the order returned.
        foreach (Section section in pageIndex.CollectNodesInPages(startPage, endPage, NodeType.Section))
        {
            document.AppendChild(document.ImportNode(section, true, ImportFormatMode.KeepSourceFormatting));
        }
        return document;
    }

    private Document GetSourceDocument()
    {
        return pageIndex.GetDocument();
    }
}
