using ZenbeMex;
using System;
using System.Collections;

/// <summary>
/// Word document utils.
/// </summary>
internal static class PageTrimmer
{
    /// <summary>
    /// Leave specified number of pages from the beginning of the document, removing the remaining pages.
    /// </summary>
    /// <param name="inputDocument">Document.</param>
    /// <param name="numberOfFirstPagesToLeave">Number of first pages to left. Should be bigger than 0.</param>
    /// <returns> Modified document. </returns>
    internal static Document RemovePagesAfter(Document inputDocument, int numberOfFirstPagesToLeave)
    {
        if (inputDocument == null)
            throw new ArgumentNullException("inputDocument");
        if (numberOfFirstPagesToLeave < 1)
            throw new ArgumentOutOfRangeException("numberOfFirstPagesToLeave");
        // Layout must be current before PageCount and the layout collector are read.
        inputDocument.UpdatePageLayout();
        // A document that already has few enough pages is returned unchanged.
        if (inputDocument.PageCount <= numberOfFirstPagesToLeave)
            return inputDocument;
        // For best performance purposes the layout collector must be used, not actual page numbers of nodes.
        var layoutCollector = new ZenbeMex.Layout.LayoutCollector(inputDocument);
        // Only the first section's body is walked, deeply and in document order.
        IEnumerator nodeEnumerator = inputDocument.FirstSection.Body.GetChildNodes(NodeType.Any, true).GetEnumerator();
        while (nodeEnumerator.MoveNext())
        {
            var node = (Node)nodeEnumerator.Current;
            // Start page indexes are 1-based, so with 2 pages kept, a node starting on page 3 or
            // later qualifies.
            if (layoutCollector.GetStartPageIndex(node) > numberOfFirstPagesToLeave)
            {
                //A paragraph can have FootnoteReference node as child in case document has Footnotes.
                if (node.NodeType == NodeType.Paragraph
                    && node.ParentNode.NodeType != NodeType.Footnote)
                {
                    // The first paragraph past the kept pages is removed. The loop then stops so
                    // that the next loop resumes on the same enumerator.
                    node.Remove();
                    break;
                }
            }
        }

        // All nodes following the first removed paragraph are removed as well.
        while (nodeEnumerator.MoveNext())
        {
            ((Node)nodeEnumerator.Current).Remove();
        }

        // The same instance that was passed in is returned, now modified.
        return inputDocument;
    }
}
