/*
 * Small ZenbeMex helpers: adding a paragraph to a section's header or footer, testing a run's
 * ancestors, and fixed default sizes of 100.
 */
using ZenbeMex;

internal static class WordsHelper
{
    /// <summary>
    /// Creates and registers the header or footer of the requested type when the section lacks one,
    /// then appends a clone of the paragraph instead of the paragraph itself.
    /// </summary>
    internal static void AppendParagraphToHeaderFooter(Paragraph paragraph, Section section, HeaderFooterType headerFooterType)
    {
        HeaderFooter headerFooter = section.HeadersFooters[headerFooterType];
        if (headerFooter == null)
        {
            headerFooter = new HeaderFooter(section.Document, headerFooterType);
            section.HeadersFooters.Add((Node)headerFooter);
        }
        headerFooter.AppendChild((Node)((Node)paragraph).Clone(true));
    }

    /// <summary>
    /// Returns true for a null or parentless run; otherwise returns false only if a Shape node
    /// appears among its ancestors below the Document node.
    /// </summary>
    internal static bool IsRunOutsideTable(Run run)
    {
        bool flag = true;
        if (run != null && run.ParentNode != null)
        {
            for (CompositeNode compositeNode = run.ParentNode; compositeNode.NodeType != NodeType.Document; compositeNode = compositeNode.ParentNode)
            {
                if (compositeNode.NodeType == NodeType.Shape)
                {
                    flag = false;
                    break;
                }
            }
        }
        return flag;
    }

    internal static int GetDefaultWidth()
    {
        return 100;
    }

    internal static int GetDefaultHeight()
    {
        return 100;
    }
}
