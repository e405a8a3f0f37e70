/*
 * Moves one page of a Visio diagram and returns the re-saved diagram. The page at 1-based position
 * GetWidth() is taken out, and the rest are listed with it inserted at 1-based position
 * GetHeight(). Every page is then removed and re-added in that order with IDs from 0. The document
 * is disposed even on failure.
 */
using Aspose.Diagram;
using System.Collections.Generic;
using System.IO;

internal sealed class VisioPageReorderer : DocumentMergerBase, IStreamProcessor
{
    public Stream Process(Stream input, SizedNode options)
    {
        VisioDocument document = new VisioDocument(input, new DiagramLoader3(options.GetPayload(), options.GetName()), true);
        try
        {
            Page movedPage = document.resource.Pages[options.GetWidth() - 1];
            document.resource.Pages.Remove(movedPage);
            List<Page> list = new List<Page>();
            if (options.GetHeight() == 1)
                list.Add(movedPage);
            // With four pages A, B, C, D, width 1 and height 3 produce B, C, A, D. A height
            // outside 1 to the remaining count plus one leaves the page out.
            for (int index = 1; index <= document.resource.Pages.Count; ++index)
            {
                list.Add(document.resource.Pages[index - 1]);
                if (options.GetHeight() == index + 1)
                    list.Add(movedPage);
            }
            // Pages are removed from the end so that lower indexes stay valid while the collection
            // shrinks.
            for (int index = document.resource.Pages.Count - 1; index >= 0; --index)
            {
                Page page = document.resource.Pages[index];
                document.resource.Pages.Remove(page);
            }
            for (int index = 0; index < list.Count; ++index)
            {
                Page page = list[index];
                page.ID = index;
                document.resource.Pages.Add(page);
            }
            DocumentMergerBase.WriteDiagram(document.resource);
            return DocumentMergerBase.WriteDiagram(document.resource, options.GetPayload());
        }
        finally
        {
            document.Dispose();
        }
    }
}
