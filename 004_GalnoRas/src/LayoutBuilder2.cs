/*
 * Builds a page layout index: the collector is created, page layout is updated, then the index is
 * built from the collector and its paragraphs are split.
 */
using ZenbeMex;
using ZenbeMex.Layout;

internal static class LayoutBuilder2
{
    internal static PageNodeIndex CreateLayout(Document document)
    {
        var wordsLayoutCollector = new LayoutCollector(document);

        document.UpdatePageLayout();

        var pageNodeIndex = new PageNodeIndex(wordsLayoutCollector);
        pageNodeIndex.SplitParagraphs();

        return pageNodeIndex;
    }
}
