/*
 * Steps through the paragraphs that GetChildNodes returns for each section body, returning one
 * paragraph's start page index per call and -1 once none are left. A negative section in the
 * constructor walks all sections from the first. A non-negative section limits the walk to that
 * one section. The public sectionIndex and nodeIndex always point at the next paragraph to visit,
 * and GetPosition reports them.
 */
using ZenbeMex;
using ZenbeMex.Layout;

/// <summary>
/// Walks the paragraphs of a document and returns their start page indexes.
/// </summary>
internal sealed class PageIndexCursor
{
    private readonly bool singleSection;
    public LayoutCollector layoutCollector;
    public int sectionIndex;
    public int nodeIndex;

    public PageIndexCursor(LayoutCollector collector, int section)
    {
        layoutCollector = collector;
        if (section < 0)
        {
            sectionIndex = 0;
            singleSection = false;
            return;
        }

        sectionIndex = section;
        singleSection = true;
    }

    public int NextPageIndex()
    {
        var sections = layoutCollector.Document.Sections;
        var sectionCount = sections.Count;
        // Sections and paragraphs are fetched again on every call, so the counts reflect the
        // document at the time of the call.
        while (sectionIndex < sectionCount)
        {
            var paragraphs = sections[sectionIndex].Body.GetChildNodes(NodeType.Paragraph, false);
            var paragraphCount = paragraphs.Count;
            if (nodeIndex < paragraphCount)
            {
                var node = paragraphs[nodeIndex];
                nodeIndex++;
                return layoutCollector.GetStartPageIndex(node);
            }

            if (singleSection)
            {
                // In single-section mode the indexes are not advanced, so every later call also
                // returns -1.
                break;
            }

            sectionIndex++;
            nodeIndex = 0;
        }

        return -1;
    }

    public IntPair GetPosition()
    {
        return new IntPair(sectionIndex, nodeIndex);
    }
}
